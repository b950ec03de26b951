/*
 * Main-menu bottom bar that routes its buttons to the level description, rating, no-ads and
 * game-service screens. Init stores the player and navigation controller for the button handlers
 * and subscribes to settings updates, which Terminate must remove.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomPanelController : MonoBehaviour {

	public LevelDescriptionViewController levelDescriptionViewController;
	public RateViewController rateViewController;
	public NoAdsViewController noAdsViewController;
	public Button noAdsBtn;

	public Button gameServiceBtn;
	public Sprite gameCenterBtnSprite;
	public Sprite gpgsBtnSprite;

	private Player player;
	private UINavigationController navigationController;

	public Sprite GameServiceSprite {
		get {
			return gpgsBtnSprite;
		}
	}

	public void Init(Player player, UINavigationController navigationController) {
		this.player = player;
		this.navigationController = navigationController;

		gameServiceBtn.image.sprite = GameServiceSprite;

		// Applied once immediately so the button matches the current settings before any update
		// event fires.
		UpdateButtons(player.Settings);
		player.Settings.updated += UpdateButtons;
	}

	public void Terminate() {
		player.Settings.updated -= UpdateButtons;
	}

	private void UpdateButtons(Settings settings) {
		// The no-ads button stays visible only while advertising is enabled.
		noAdsBtn.gameObject.SetActive(settings.Advertisement);
	}

	public void OnPlayBtn() {
		levelDescriptionViewController.InitWithLevel(player.GameScenario.ActualLevel);
	}

	public void OnGameServiceBtn() {
		// The first tap signs in; leaderboards open only once the player is authenticated.
		if(!GameService.Instance.IsAuthenticated) {
			GameService.Instance.Authenticate();
		} else {
			GameService.Instance.OpenLeaderboards();
		}
	}

	public void OnRateMeBtn() {
		navigationController.Push(rateViewController);
	}

	public void OnNoAdsBtn() {
		navigationController.Push(noAdsViewController);
	}
}
