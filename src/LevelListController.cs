/*
 * Scrolling list of scenario levels. Setup instantiates one item per level, once. Each Init
 * refreshes the items and subscribes to their selection events, which are forwarded through
 * onLevelSelected until Terminate unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelListController : MonoBehaviour {

	public Action<Level> onLevelSelected;

	public LevelListItemView listItemPrefab;

	public List<LevelListItemView> listItems;

	public GameObject noPicturesView;

	public AudioSource audioSource;
	public AudioClip enableSFX;

	//=============================================================================

	protected bool isSettedUp = false;
	protected GameScenario gameScenario;

	public virtual void Setup(GameScenario gameScenario) {
		this.gameScenario = gameScenario;

		var rootTransform = transform;
		foreach (var level in gameScenario.ScenarioLevels) {
			var item = Instantiate(listItemPrefab);
			var itemTransform = item.transform;
			listItems.Add(item);

			itemTransform.SetParent(rootTransform);
			itemTransform.localScale = Vector3.one;

			item.Setup(level);
            // Moving each new item to the front reverses the order, so levels A, B, C appear as C,
            // B, A.
            item.transform.SetAsFirstSibling();
		}
		
		isSettedUp = true;
	}

	public void Init(GameScenario gameScenario) {
		if(!isSettedUp) {
			Setup(gameScenario);
		}
		UpdateValues();

		foreach (var item in listItems) {
			item.gameObject.SetActive(true);
			item.enabled = true;
			// Subscribes on every Init, so each Init needs a matching Terminate to avoid duplicate
			// selection callbacks.
			item.onLevelSelected += OnLevelSelected;
		}
	}

	public void Terminate() {
		foreach (var item in listItems) {
			item.onLevelSelected -= OnLevelSelected;
			item.enabled = false;
		}
	}

	public virtual void UpdateValues() {
		// The empty-state view shows only while no scenario level has been completed.
		noPicturesView.SetActive(gameScenario.CompletedScenarioLevelsCount == 0);

		foreach (var item in listItems) {
			item.UpdateValues();
		}
	}

	private void OnLevelSelected(Level level) {
		if(onLevelSelected != null) {
			onLevelSelected(level);
		}
	}
}
