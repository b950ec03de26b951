/*
 * Asset that maps ball types to consumable icon sprites; lookup returns the first matching entry's
 * sprite, or null when no entry has that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConsumableIconsConfig : ScriptableObject {

    public List<ConsumableIconConfig> sprites;

    public Sprite GetSpriteByType(BallType ballType)
    {
        foreach (var sprite in sprites)
        {
            if(sprite.ballType == ballType)
            {
                return sprite.sprite;
            }
        }
        return null;
    }
}

[System.Serializable]
public class ConsumableIconConfig
{
    public BallType ballType;
    public Sprite sprite;
}
