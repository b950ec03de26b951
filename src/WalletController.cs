/*
 * Shows the wallet's virtual balance and currency icon, redrawing on each wallet update between
 * Init and Terminate, and opens the shop from its add-money button.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalletController : MonoBehaviour {
	public Text balanceText;
	public Image coinsIcon;
	public ShopViewController shopViewController;

	private Player player;

	public void Init(Player player) {
		this.player = player;

		player.Wallet.onUpdated += UpdateBalance;
		UpdateBalance(User.Player.Wallet);
	}

	public void Terminate() {
		player.Wallet.onUpdated -= UpdateBalance;
	}

	public void UpdateBalance(Wallet wallet) {
		balanceText.text = wallet.VirtualBalance.FullAmountText;

		// The icon is hidden when the balance has no currency icon.
		if(wallet.VirtualBalance.CurrencyIcon != null) {
			coinsIcon.gameObject.SetActive(true);
			coinsIcon.sprite = wallet.VirtualBalance.CurrencyIcon;
		} else {
			coinsIcon.gameObject.SetActive(false);
		}
	}

	public void OnAddMoneyBtn() {
		shopViewController.Init();
	}
}
