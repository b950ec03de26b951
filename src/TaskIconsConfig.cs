/*
 * Looks up icon sprites by ball type and color. For a task config, an unchecked type falls back to
 * Default and an unchecked color to AnyColor before the same search runs. The first type entry
 * that also holds the color wins, and null is returned when none does.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskIconsConfig : ScriptableObject {

    public List<BallTypeTaskIconConfig> ballTypes;

    public Sprite GetSpriteByTaskConfig(LevelTaskConfig taskConfig)
    {
        var ballType = taskConfig.checkType ? taskConfig.ballType : BallType.Default;
        var ballColor = taskConfig.checkColor ? taskConfig.ballColor : BallColor.AnyColor;
        foreach (var type in ballTypes)
        {
            // An entry with the type but not the color does not stop the search; later entries
            // with the same type are still checked.
            if (type.ballType == ballType)
            {
                foreach (var pair in type.sprites)
                {
                    if(pair.color == ballColor)
                    {
                        return pair.sprite;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Defaults to AnyColor, the same key used for tasks that ignore color.
    /// </summary>
    public Sprite GetSpriteByType(BallType ballType, BallColor ballColor = BallColor.AnyColor)
    {
        foreach (var type in ballTypes)
        {
            if (type.ballType == ballType)
            {
                foreach (var pair in type.sprites)
                {
                    if (pair.color == ballColor)
                    {
                        return pair.sprite;
                    }
                }
            }
        }
        return null;
    }
}


/// <summary>
/// One ball type's sprites, keyed by color.
/// </summary>
[System.Serializable]
public class BallTypeTaskIconConfig
{
    public BallType ballType;
    public List<BallColorSprite> sprites;
}
