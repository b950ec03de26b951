/*
 * Shows one episode row. Setup stores the episode, fills the number and title texts and activates
 * the row. UpdateValues then turns on one of three state views, and the button handler passes the
 * stored episode to onEpisodeSelected. Setup must run before UpdateValues or a button press,
 * because both read the stored episode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EpisodeTableItemView : MonoBehaviour
{
	public Action<Episode> onEpisodeSelected;

	public GameObject lockedView;
	public GameObject availableView;
	public GameObject openedView;

	public Text episodeNum;
	public Text episodeTitle;

	private Episode episode;
	private const string episodeNumTerm = "EpisodeNum";

	public void Setup(Episode episode) {
		this.episode = episode;

		// The fallback format is kept when the term is not found.
		string EpisodeNumString;
		if (!I2.Loc.LocalizationManager.TryGetTermTranslation(episodeNumTerm, out EpisodeNumString)) {
			EpisodeNumString = "Episode {0}";
		}
		// The episode ID goes into the {0} slot of the format, so ID 3 with the fallback format
		// gives "Episode 3".
		episodeNum.text = string.Format(EpisodeNumString, episode.Config.episodeID.ToString());
		episodeTitle.text = episode.Config.Title;
		gameObject.SetActive(true);
	}

	public void UpdateValues() {
		this.lockedView.SetActive(episode.State == EpisodeState.Locked);
		this.availableView.SetActive(episode.State == EpisodeState.Available);
		// Any state that is neither Locked nor Available shows openedView, so exactly one of the
		// three views is active.
		this.openedView.SetActive((episode.State != EpisodeState.Locked) && (episode.State != EpisodeState.Available));
	}

	public void OnEpisodeSelectedBtn() {
		if (onEpisodeSelected != null) {
			onEpisodeSelected(this.episode);
		}
	}
}
