/*
 * Displays one shop item and runs its purchase. Init fills the optional title, description and
 * icon, then fetches the price asynchronously, keeping the buy button disabled until it arrives.
 * Pressing buy starts the optional loading view and begins the purchase. The receipt handler stops
 * loading, reacts to success or a currency shortage, and always forwards the receipt to
 * ReceiptReceived.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopItemController : MonoBehaviour {

	public ShopItem shopItem;
	public Text titleText;
	public Text descriptionText;
	public Image iconImage;
	public PriceView priceView;
	public Button buyButton;
	public AudioSource purchaseAudio;
	public ShopViewController shopViewController;
	public LoadingViewController loadingViewController;

	protected Player player;

	public Action<Receipt> ReceiptReceived;


	
	//=============================================================================

	public void InitWithShopItem(ShopItem shopItem, Player player) {
		this.shopItem = shopItem;

		Init(player);
	}

	public virtual void Init(Player player) {
		this.player = player;
		
		if(titleText) {
			titleText.text = shopItem.Title;
		}
		if(descriptionText) {
			descriptionText.text = shopItem.Description;
		}
		if(iconImage) {
			iconImage.sprite = shopItem.icon;
		}
		
		UpdatePrice();
	}

	public virtual void Terminate() {

	}

	//=============================================================================

	public void OnBuyBtnPressed() {
		if(loadingViewController != null) {
			loadingViewController.StartLoading();
		}
		shopItem.BeginBuy(player, OnReceipt);
	}

	protected virtual void OnReceipt(Receipt r) {
		if(loadingViewController != null) {
			loadingViewController.FinishLoading();
		}
		if(r.Status == PurchaseStatus.OK) {
			if(shopItem.purchaseSound != null) {
				purchaseAudio.PlayOneShot(shopItem.purchaseSound);
			}
		} else if(r.Shortage != null) {
			if(shopViewController != null) {
				shopViewController.Init(r.Price, success => {
					if(success) {
						OnBuyBtnPressed();
					}
				});
			}

			Debug.Log(r.ErrorMessage);
		}

		if(ReceiptReceived != null) {
			ReceiptReceived(r);
		}
	}

	protected virtual void UpdatePrice() {
		priceView.SetLoadingState();
		// Disabled so the item cannot be bought before its price is known; EnableBuyBtn turns it
		// back on.
		buyButton.enabled = false;
		shopItem.GetPrice(EnableBuyBtn);
	}

	protected void EnableBuyBtn(Money price) {
		buyButton.enabled = true;
		priceView.SetPrice(price);
	}

}
