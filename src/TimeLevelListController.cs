/*
 * Level list for the time episode, showing its levels and a marker when any of them is available.
 */
using UnityEngine;

public class TimeLevelListController : LevelListController {

	public GameObject availableTimeLevelMarker;

	public override void Setup(GameScenario gameScenario) {
		this.gameScenario = gameScenario;

		var rootTransform = transform;
		foreach (var level in gameScenario.TimeEpisode.Levels) {
			var item = Instantiate(listItemPrefab);
			var itemTransform = item.transform;
			listItems.Add(item);

			itemTransform.SetParent(rootTransform);
			itemTransform.localScale = Vector3.one;

			item.Setup(level);
            item.transform.SetAsFirstSibling();
		}
		availableTimeLevelMarker.SetActive(gameScenario.TimeEpisode.IsAnyAvailableLevels);
		isSettedUp = true;
	}

	/// <summary>
	/// Plays the enable sound on every enable. Before Setup has stored a scenario the refresh is
	/// skipped; afterwards the time episode is updated before the items redraw.
	/// </summary>
	private void OnEnable() {
		audioSource.PlayOneShot(enableSFX);

		if(gameScenario != null) {
			gameScenario.TimeEpisode.Update();
			UpdateValues();
		}
	}

	public override void UpdateValues() {
		availableTimeLevelMarker.SetActive(gameScenario.TimeEpisode.IsAnyAvailableLevels);
		// Empty state here depends on unlocked time levels, not completed ones.
		noPicturesView.SetActive(gameScenario.TimeEpisode.UnlockedLevels.Count == 0);
		
		foreach (var item in listItems) {
			item.UpdateValues();
		}
	}
}
