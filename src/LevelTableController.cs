/*
 * Builds the level table for all episodes once, then on each Init refreshes it and forwards
 * episode and level selections through its two public actions. Terminate removes the subscriptions
 * made in Init and also disables the episode items. Level items are only unsubscribed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelTableController : MonoBehaviour {
	public Action<Level> onLevelSelected;
	public Action<Episode> onEpisodeSelected;

	public EpisodeTableItemView episodeItemPrefab;
	public GameObject levelGridPrefab;
	public LevelTableItemView tableItemPrefab;
	public GameObject continuedPrefab;

	public List<EpisodeTableItemView> episodeItems;
	public List<LevelTableItemView> tableItems;

	public AudioSource audioSource;
	public AudioClip enableSFX;

	//=============================================================================

	private bool wasOpened = false;

	private bool isSettedUp = false;

	/// <summary>
	/// Plays the enable sound on every enable except the first, so the initial appearance is
	/// silent.
	/// </summary>
	private void OnEnable() {
		if(wasOpened) {
			audioSource.PlayOneShot(enableSFX);
		}
		wasOpened = true;
	}

	public void Setup(GameScenario gameScenario) {
		var rootTransform = transform;

		// The first episode gets no header; every later one gets a header item before its grid.
		// For example, episodes E1 and E2 yield grid 1, header 2, grid 2, then the trailing
		// continued label.
		bool isFirstEpisode = true;
		foreach (var episode in gameScenario.Episodes) {
			if(!isFirstEpisode) {
				var episodeItem = Instantiate(episodeItemPrefab);
				var episodeItemTransform = episodeItem.transform;
				episodeItemTransform.SetParent(rootTransform);
				episodeItemTransform.localScale = Vector3.one;
				episodeItem.Setup(episode);
				episodeItems.Add(episodeItem);
			} else {
				isFirstEpisode = false;
			}

			// Each episode gets its own grid instance holding that episode's level items.
			var gridObj = Instantiate(levelGridPrefab);
			var gridTransform = gridObj.transform;
			gridTransform.SetParent(rootTransform);
			gridTransform.localScale = Vector3.one;
			foreach (var level in episode.Levels) {
				var item = Instantiate(tableItemPrefab);
				var itemTransform = item.transform;
				itemTransform.SetParent(gridTransform);
				itemTransform.localScale = Vector3.one;
				item.Setup(level);
				tableItems.Add(item);
			}
		}

		var continuedLabelObj = Instantiate(continuedPrefab);
		continuedLabelObj.transform.SetParent(rootTransform);
		continuedLabelObj.transform.localScale = Vector3.one;

		// Marks the table as built so later Init calls reuse these items instead of instantiating
		// duplicates.
		isSettedUp = true;
	}

	public void Init(GameScenario gameScenario) {
		if(!isSettedUp) {
			Setup(gameScenario);
		}
		UpdateValues();

		foreach (var item in episodeItems) {
			item.gameObject.SetActive(true);
			item.enabled = true;
			item.onEpisodeSelected += OnEpisodeSelected;
		}

		// Level items are activated but, unlike episode items, not re-enabled here.
		foreach (var item in tableItems) {
			item.gameObject.SetActive(true);
			item.onLevelSelected += OnLevelSelected;
		}
	}

	public void Terminate() {
		foreach (var item in episodeItems) {
			item.onEpisodeSelected -= OnEpisodeSelected;
			item.enabled = false;
		}

		foreach (var item in tableItems) {
			item.onLevelSelected -= OnLevelSelected;
		}
	}

	public void UpdateValues() {
		foreach (var item in episodeItems) {
			item.UpdateValues();
		}
		foreach (var item in tableItems) {
			item.UpdateValues();
		}
	}

	private void OnEpisodeSelected(Episode episode) {
		if(onEpisodeSelected != null) {
			onEpisodeSelected(episode);
		}
	}

	private void OnLevelSelected(Level level) {
		if(onLevelSelected != null) {
			onLevelSelected(level);
		}
	}
}
