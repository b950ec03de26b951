/*
 * Shows an episode's title and icon and, only if the episode is opened, pushes this view and
 * unlocks the episode.
 */
using UnityEngine.UI;

public class EpisodeOpenedViewController : UIViewController {

	public Text titleText;
	public Image image;

	public void InitWithEpisode(Episode episode) {
		titleText.text = episode.Config.Title;
		image.sprite = episode.Config.icon;
		
		if(episode.IsOpened) {
			navigationController.Push(this);
			episode.Unlock();
		}
	}

}
