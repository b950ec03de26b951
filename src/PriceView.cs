/*
 * Switches a price widget between a loading placeholder and a shown price, where the currency icon
 * is optional. loadingView may be left unassigned, in which case only priceView is toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceView : MonoBehaviour
{
	public GameObject loadingView;

	public GameObject priceView;
	public Image currencyIconView;
	public Text amountText;

	public void SetLoadingState() {
		if (this.loadingView != null) {
			this.loadingView.SetActive(true);
		}
		this.priceView.SetActive(false);
	}

	public void SetPrice(Money price) {
		if (this.loadingView != null) {
			this.loadingView.SetActive(false);
		}
		this.priceView.SetActive(true);
		// Money with no icon hides the icon image, so only the amount text is shown.
		if (price.CurrencyIcon != null) {
			this.currencyIconView.sprite = price.CurrencyIcon;
			this.currencyIconView.gameObject.SetActive(true);
		} else {
			this.currencyIconView.gameObject.SetActive(false);
		}
		this.amountText.text = price.FullAmountText;
	}
}
