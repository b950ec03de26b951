/*
 * List entry that stays visible for every unlocked level, not only completed ones. A no-photo
 * button stands in for the photo until the level is completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeLevelListItemView : LevelListItemView
{
	public Button noPhotoBtn;

	public override void UpdateValues() {
		if (level.IsUnlocked) {
			this.highscoreText.text = this.level.Data.Highscores.ToString();
			this.photoImage.gameObject.SetActive(level.IsCompleted);
			this.noPhotoBtn.gameObject.SetActive(!level.IsCompleted);
			this.ratingImage.sprite = this.ratingSprites[level.Data.Raiting];
		}
		this.commentsText.enabled = level.IsCompleted;
		// -1 tells the LayoutElement to ignore its preferred height, so the layout falls back to
		// the item's own size.
		this.layoutElement.preferredHeight = -1.0f;
		gameObject.SetActive(level.IsUnlocked);
	}

	protected override void ShowViewElements(bool flag) {
		this.ratingImage.gameObject.SetActive(flag);
		this.highscoreText.gameObject.SetActive(flag);
		// Comments and photo appear only for completed levels and the no-photo button only for
		// uncompleted ones; a false flag hides all of them.
		this.commentsText.gameObject.SetActive(level.IsCompleted && flag);
		this.photoImage.gameObject.SetActive(level.IsCompleted && flag);
		this.noPhotoBtn.gameObject.SetActive(!level.IsCompleted && flag);
	}
}
