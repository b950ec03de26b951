/*
 * Tells the player how many followers an episode still needs and offers a purchase through the
 * shop item controller. The shop controller is wired up when the view appears and released when it
 * disappears. The hide callback receives the episode only after the view has fully disappeared.
 */
using UnityEngine.UI;

public class EpisodeAvailableViewController : UIViewController {

	private const string followersCountTerm = "FollowersForEpisode";

	public Text titleText;
	public Text descriptionText;
	public Text followersText;
	public ShopItemController shopItemController;

	private Episode episode;

	public string FollowesCountText {
		get {
			string followesCountText = string.Empty;
			if(I2.Loc.LocalizationManager.TryGetTermTranslation(followersCountTerm, out followesCountText)) {
				return followesCountText;
			}

			// Fallback format used when the localization term is missing; {0} is the current
			// follower count and {1} the requirement.
			return "Followers {0}/{1}";
		}
	}

	System.Action<Episode> OnHideCallback;

	public void Init(Episode episode, GameScenario gameScenario, System.Action<Episode> callback) {
		OnHideCallback = callback;

		this.episode = episode;

		titleText.text = episode.Config.Title;

		int followerCount = User.Player.Inventory.Followers.Count;
		// Shows the followers still needed; for example, 10 required and 4 owned gives 6.
		descriptionText.text = string.Format(episode.Config.AvailableDescription, episode.Config.followersToUnlock - followerCount);

		followersText.text = string.Format(FollowesCountText, followerCount, episode.Config.followersToUnlock);

		navigationController.Push(this);
	}

	public override void ViewDidAppear() {
		shopItemController.Init(User.Player);
		shopItemController.ReceiptReceived += OnReceiptReceived;

		base.ViewDidAppear();
	}

	public override void ViewWillDisappear() {
		base.ViewWillDisappear();
	}

	public override void ViewDidDisappear() {
		shopItemController.ReceiptReceived -= OnReceiptReceived;
		shopItemController.Terminate();

		base.ViewDidDisappear();

		if(OnHideCallback != null) {
			OnHideCallback(episode);
		}
	}

	private void OnReceiptReceived(Receipt r) {
		if(episode.IsOpened) {
			Back();
		}
	}
}
