/*
 * Builds a list of ball-type descriptions and shows them one at a time, with previous and next
 * buttons that wrap around. Either public entry point fills the list from the configured
 * descriptions and then calls the private Init. That Init shows the first entry and pushes this
 * view onto the navigation stack only when the list is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusDescriptionViewController : UIViewController {
	
	public Text newBonusTitle;
	public Text titleText;
	public Text descriptionText;
	public Image image;

	public Button prevBtn;
	public Button nextBtn;

    public List<BonusDescriptionConfig> ballTypeDescriptionConfigs;

	private int currentDescriptionIndex;

	private List<BonusDescription> bonusDescriptionList = new List<BonusDescription>();

	private class BonusDescription {
		public BonusDescriptionConfig config;
		public bool isNew;

		public BonusDescription(BonusDescriptionConfig config, bool isNew) {
			this.config = config;
			this.isNew = isNew;
		}
	}

	/// <summary>
	/// Keeps only types that are both available and new for the given level, skips the Default
	/// type, and marks each entry as new so the new-bonus title shows.
	/// </summary>
	public void InitWithNewLevel(Level level, GameScenario gameScenario) {
		bonusDescriptionList = new List<BonusDescription>();
		foreach (var config in ballTypeDescriptionConfigs) {
			if(GameScenarioUtils.IsBallTypeAvailableAndNewForLevel(config.ballType, level, gameScenario)) {
				if(config.ballType != BallType.Default)
					bonusDescriptionList.Add(new BonusDescription(config, true));
			}
		}
		Init();
	}

	/// <summary>
	/// Lists every available type, Default included, with the new-bonus title hidden.
	/// </summary>
	public void Init(GameScenario gameScenario) {
		bonusDescriptionList = new List<BonusDescription>();
		foreach (var config in ballTypeDescriptionConfigs) {
			if(GameScenarioUtils.IsBallTypeAvailable(config.ballType, gameScenario)) {
				bonusDescriptionList.Add(new BonusDescription(config, false));
			}
		}
		Init();
	}

	private void Init() {
		if(bonusDescriptionList.Count > 0) {
			currentDescriptionIndex = 0;
			ShowDescription(bonusDescriptionList[currentDescriptionIndex]);

			// Navigation buttons appear only with two or more entries, so stepping is offered only
			// when there is another entry to move to.
			prevBtn.gameObject.SetActive(bonusDescriptionList.Count > 1);
			nextBtn.gameObject.SetActive(bonusDescriptionList.Count > 1);

			navigationController.Push(this);
		}
	}

	private void ShowDescription(BonusDescription description) {
		newBonusTitle.enabled = description.isNew;
		titleText.text = description.config.Title;
		descriptionText.text = description.config.Description;
		image.sprite = description.config.image;
	}

	[ContextMenu("Prev")]
	public void OnPrevBtn() {
		// Adding Count before subtracting keeps the operand non-negative so the modulo wraps: with
		// 3 entries, index 0 becomes (3 + 0 - 1) % 3 = 2.
		currentDescriptionIndex = (bonusDescriptionList.Count + currentDescriptionIndex - 1) % bonusDescriptionList.Count;
		ShowDescription(bonusDescriptionList[currentDescriptionIndex]);
	}

	[ContextMenu("Next")]
	public void OnNextBtn() {
		currentDescriptionIndex = (bonusDescriptionList.Count + currentDescriptionIndex + 1) % bonusDescriptionList.Count;
		ShowDescription(bonusDescriptionList[currentDescriptionIndex]);
	}
}
