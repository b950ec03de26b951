/*
 * Holds the views for level selection. GameTargetPanelView shows either a score target or one
 * badge per level task. LevelListItemView is a scrolling list entry that swaps in its large image
 * only while near the screen and hides its contents off screen. LevelTableItemView is a grid cell
 * with locked, unlocked and completed states; it loads its small image when enabled and drops it
 * when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class GameTargetPanelView : MonoBehaviour
{
	public TaskStateView taskStateViewPrefab;
	public TaskIconsConfig iconConfig;

	public GameObject ScoreTargetView;
	public Text scoreTargetText;

	public GameObject TasksTargetView;
	private List<TaskStateView> tasksView = new List<TaskStateView>();

	public void Setup(Game game) {
		// Old badges are destroyed so that repeated Setup calls do not pile them up.
		foreach (TaskStateView tView in this.tasksView) {
			Destroy(tView.gameObject);
		}
		this.tasksView = new List<TaskStateView>();

		// With no tasks, only the score target is shown; otherwise only the task badges.
		if (game.Progress.Tasks.Count == 0) {
			this.ScoreTargetView.SetActive(true);
			this.TasksTargetView.SetActive(false);
			this.scoreTargetText.text = game.currentLevel.TargetScore.ToString();
		} else {
			this.ScoreTargetView.SetActive(false);
			this.TasksTargetView.SetActive(true);
			foreach (LevelTask task in game.Progress.Tasks) {
				TaskStateView tView = Instantiate(taskStateViewPrefab);
				tView.transform.SetParent(this.TasksTargetView.transform);
				// SetParent keeps world scale by default, so the local scale is reset to 1 after
				// parenting.
				tView.transform.localScale = Vector3.one;
				tView.Setup(iconConfig.GetSpriteByTaskConfig(task.Config));
				tView.UpdateValues(task.CountLeft, task.IsCompleted);
				this.tasksView.Add(tView);
			}
		}
	}

	/// <summary>
	/// Badges are matched to tasks by position, so the list must have the same order and no more
	/// entries than the one given to Setup.
	/// </summary>
	public void UpdateValues(List<LevelTask> tasks) {
		for (int i = 0; i < tasks.Count; i++) {
			this.tasksView[i].UpdateValues(tasks[i].CountLeft, tasks[i].IsCompleted);
		}
	}
}

public class LevelListItemView : MonoBehaviour
{
	public Action<Level> onLevelSelected;

	public Image photoImage;
	public Image ratingImage;
	public Text highscoreText;
	public Text commentsText;

	public LayoutElement layoutElement;

	public List<Sprite> ratingSprites;
	public Sprite defaultSprite;

	/// <summary>
	/// Period, in changed frames, between checks that swap the large photo in or out.
	/// </summary>
	private const int viewUpdateTick = 60;

	protected Level level;
	private Rect screenRect;
	private int updateCounter;

	RectTransform rectTransform = null;
	Vector3[] viewRectCorners = new Vector3[4];
	RectTransform RectTransform {
		get {
			if (rectTransform == null) {
				rectTransform = this.transform as RectTransform;
			}
			return rectTransform;
		}
	}

	public void Setup(Level level) {
		this.level = level;
		this.commentsText.text = level.Config.Comments;
	}

	/// <summary>
	/// The base entry is shown only for completed levels; the rating value indexes ratingSprites
	/// directly.
	/// </summary>
	public virtual void UpdateValues() {
		if (level.IsUnlocked) {
			this.highscoreText.text = this.level.Data.Highscores.ToString();
			this.ratingImage.sprite = this.ratingSprites[level.Data.Raiting];
		}
		gameObject.SetActive(level.IsCompleted);
		this.layoutElement.preferredHeight = -1.0f;
	}

	public void OnLevelBtn() {
		if (this.onLevelSelected != null)
			this.onLevelSelected(this.level);
	}

	void OnEnable() {
		// Starting two below the tick makes the counter reach 60 on the second changed frame, so
		// the first photo check comes soon after enabling.
		updateCounter = viewUpdateTick - 2;
		// The band runs from half a screen below the bottom up to the top edge, so entries just
		// below the view count as visible.
		screenRect = new Rect (0f, -0.5f * Screen.height,  Screen.width, 1.5f * Screen.height);
	}

	void Update() {
		// Skips work on frames where the transform has not changed, and until Setup has given a
		// level.
		if (this.level == null || !this.RectTransform.hasChanged) return;
		this.layoutElement.preferredHeight = RectTransform.rect.height;
		updateCounter++;
		// The counter cycles 0 to 60, so it equals 60 once in every 61 counted frames.
		if (updateCounter > viewUpdateTick) {
			updateCounter = 0;
		}

		this.RectTransform.GetWorldCorners (viewRectCorners);
		// Corners 0 and 1 are the bottom-left and top-left corners; the entry counts as visible if
		// either of them lies in the band.
		if (this.screenRect.Contains (viewRectCorners [0]) || this.screenRect.Contains (viewRectCorners [1])) {
			// Loads the large image only when the photo is shown and still has the default sprite,
			// so a visible entry loads it once.
			if (updateCounter == viewUpdateTick && this.photoImage.gameObject.activeSelf && this.photoImage.sprite == this.defaultSprite) {
				this.photoImage.sprite = Resources.Load<Sprite> (this.level.Config.LargeImagePath);
			}
			ShowViewElements(true);
		} else {
			// Off screen, the large image is swapped back to the default sprite.
			if (updateCounter == viewUpdateTick && this.photoImage.gameObject.activeSelf) {
				this.photoImage.sprite = this.defaultSprite;
			}
			ShowViewElements(false);
		}
	}

	protected virtual void ShowViewElements(bool flag) {
		this.ratingImage.gameObject.SetActive(flag);
		this.highscoreText.gameObject.SetActive(flag);
		this.commentsText.gameObject.SetActive(flag);
		this.photoImage.gameObject.SetActive(flag);
	}
}

public class LevelTableItemView : MonoBehaviour
{
	public Action<Level> onLevelSelected;

	public GameObject lockedView;
	public GameObject unlockedView;
	public GameObject completedView;

	public Image photoImage;
	public Image ratingImage;

	public List<Sprite> ratingSprites;

	public Level level;

	public void Setup(Level level) {
		this.level = level;
		this.photoImage.sprite = Resources.Load<Sprite> (level.Config.SmallImagePath);
	}

	/// <summary>
	/// OnDisable clears the sprite, so it is reloaded here; the level is null until Setup runs.
	/// </summary>
	void OnEnable() {
		if (level != null)
			photoImage.sprite = Resources.Load<Sprite> (level.Config.SmallImagePath);
	}

	void OnDisable() {
		// Drops the sprite reference while the cell is hidden.
		photoImage.sprite = null;
	}

	public void UpdateValues() {
		if (level.IsUnlocked) {
			this.ratingImage.sprite = this.ratingSprites[level.Data.Raiting];
		}
		// Exactly one of the three views is active: locked, unlocked but not completed, or
		// completed.
		this.lockedView.SetActive(!level.IsUnlocked);
		this.unlockedView.SetActive(level.IsUnlocked && !level.IsCompleted);
		this.completedView.SetActive(level.IsCompleted);
	}

	public void OnLevelBtn() {
		if (this.onLevelSelected != null)
			this.onLevelSelected(this.level);
	}
}
