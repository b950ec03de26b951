/*
 * Asset that pairs a ball type with an image and resolves its title and description through
 * localization terms built from the asset's name, falling back to the bare name when no
 * translation exists.
 */
using UnityEngine;
using I2.Loc;

public class BonusDescriptionConfig : ScriptableObject {

	public BallType ballType;
	public Sprite image;

	public string Title {
		get {
			string localizedTitle = string.Empty;
			string key = string.Format("{0}_Title", name);
			if(LocalizationManager.TryGetTermTranslation(key, out localizedTitle)) {
				return localizedTitle;
			}

			return name;
		}
	}

	public string Description {
		get {
			string localizedDescription = string.Empty;
			string key = string.Format("{0}_Description", name);
			if(LocalizationManager.TryGetTermTranslation(key, out localizedDescription)) {
				return localizedDescription;
			}

			return name;
		}
	}
}
