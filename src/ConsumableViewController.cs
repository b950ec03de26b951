/*
 * Purchase dialog for a consumable. It finds the shop offer whose ID matches the item, shows it,
 * and tells the caller's callback whether the view closed after a successful purchase or was
 * dismissed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsumableViewController : UIViewController {

	public ShopItemController shopItemController;
	public List<ConsumableShopItem> shopItems;
	public Text countText; 

	private ConsumableShopItem shopItem;
	Action<bool> backCallback;

	public void Init(ConsumableItem consumableItem, Action<bool> callback) {
		backCallback = callback;
		shopItem = null;

		foreach (var item in shopItems) {
			if(item.itemID.ToString() == consumableItem.ID) {
				shopItem = item;
				break;
			}
		}

		// With no matching offer the view is not pushed and the callback is never invoked.
		if(shopItem != null) {
			countText.text = string.Format("x{0}", shopItem.count);
			shopItemController.InitWithShopItem(shopItem, User.Player);
			shopItemController.ReceiptReceived += OnReceiptHandler;
			navigationController.Push(this);
		}
	}

	public override void Back() {
		Finish(false);
	}

	private void OnReceiptHandler(Receipt receipt) {
		if(receipt.Status == PurchaseStatus.OK) {
			Finish(true);
		}
	}

	private void Finish(bool status) {
		// Unsubscribing here keeps a later receipt on the shared shop item controller from
		// finishing this closed view again.
		shopItemController.ReceiptReceived -= OnReceiptHandler;
		if(backCallback != null) {
			backCallback(status);
		}
		base.Back();
	}
}
