/*
 * Maps a ball color to a flag layout of colored rectangles, so a position can be turned into the
 * flag color at that point. GetBallColor uses the first layout for the given color and returns
 * NOColor if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountryFlagConfigs : ScriptableObject
{
    public List<CountryFlagColors> flagColors;

    public BallColor GetBallColor(BallColor color, Vector3 position)
    {
        foreach (var item in flagColors)
        {
            if(item.ballColor == color)
            {
                return item.GetColorByPosition(position);
            }
        }
        return BallColor.NOColor;
    }

    [System.Serializable]
    public class CountryFlagColors
    {
        public BallColor ballColor;
        public List<CountryFlagColor> flagColors;

        public BallColor GetColorByPosition(Vector3 position)
        {
            var result = BallColor.NOColor;
            var newPos = new Vector2(position.x, position.y);

            foreach (var item in flagColors)
            {
                // Every rectangle is checked and the last one containing the point wins where they
                // overlap; z is ignored, and a point inside none gives NOColor.
                if(item.rect.Contains(newPos))
                {
                    result = item.color;
                }
            }
            return result;
        }
    }

    [System.Serializable]
    public class CountryFlagColor
    {
        public Rect rect;
        public BallColor color;
    }
}
