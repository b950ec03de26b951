/*
 * Maps ball colors to sprites, building a lookup dictionary from the serialized list on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSpritesConfig : ScriptableObject
{
	public List<BallColorSprite> colorSprites;
	Dictionary<BallColor, Sprite> colorSpritesDict;
	Dictionary<BallColor, Sprite> ColorSpritesDict {
		get{
			if (colorSpritesDict == null) {
				colorSpritesDict = new Dictionary<BallColor, Sprite>();
				foreach (var colorSprite in colorSprites) {
					// Dictionary.Add throws if two entries share a color.
					colorSpritesDict.Add (colorSprite.color, colorSprite.sprite);
				}
			}
			return colorSpritesDict;
		}
	}

	/// <summary>
	/// Returns null for a color that has no sprite.
	/// </summary>
	public Sprite GetSpriteByColor (BallColor color){
		Sprite sprite = null;
		ColorSpritesDict.TryGetValue (color, out sprite);
		return sprite;
	}
}
