/*
 * Shop screen listing one purchase controller per configured shop item; the controllers are built
 * once, on the first Init. The plain Init pushes the shop. The overload also records a required
 * amount and a completion callback, and listens to receipts so the shop closes itself with true
 * once the wallet covers that amount. Back closes it with false. Finish removes the receipt
 * handlers, navigates back and reports the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopViewController: UIViewController
{
    public WalletController walletController;

    public List<ShopItem> shopItems;
    public ShopItemController shopItemControllerPrefab;
    public Transform contentView;
    public LoadingViewController loadingViewController;

    /// <summary>
    /// Set once Setup has built the controllers, so repeated Init calls do not duplicate them.
    /// </summary>
    private bool isSettedUp;
    private Action<bool> completed;

    /// <summary>
    /// Amount the caller needs; checked after each successful purchase.
    /// </summary>
    private Money wherewithal;

    List<ShopItemController> shopItemControllers = new List<ShopItemController>();

    public void Init()
    {
        if(isSettedUp == false)
        {
            Setup();
        }

        // Clears any callback left from an earlier use; the overload sets a new one after this
        // call.
        completed = null;
        navigationController.Push(this);
    }

    public void Init(Money wherewithal, Action<bool> completed)
    {
        Init();

        this.completed = completed;
        this.wherewithal = wherewithal;

        // Receipt handlers are attached only by the overload, so the plain shop never closes
        // itself after a purchase.
        foreach (var ctrl in shopItemControllers)
        {
            ctrl.ReceiptReceived += OnReceiptHandler;
        }
    }

    public override void ViewWillAppear()
    {
        walletController.Init(User.Player);

        foreach(var ctrl in shopItemControllers)
        {
            ctrl.Init(User.Player);
        }

        base.ViewWillAppear();
    }

    public override void ViewWillDisappear()
    {
        walletController.Terminate();
        
        foreach (var ctrl in shopItemControllers)
        {
            ctrl.Terminate();
        }

        base.ViewWillDisappear();
    }

    public override void Back()
    {
        Finish(false);
    }

    void Setup()
    {
        foreach (var item in shopItems)
        {
            var ctrl = Instantiate(shopItemControllerPrefab);
            var t = ctrl.transform;

            shopItemControllers.Add(ctrl);

            t.SetParent(contentView);
            // Reparenting keeps the world scale by adjusting the local scale, so it is reset to
            // one here.
            t.localScale = Vector3.one;

            ctrl.purchaseAudio = audioSource;
            ctrl.loadingViewController = loadingViewController;
            ctrl.shopItem = item;
        }

        isSettedUp = true;
    }

    void OnReceiptHandler(Receipt r)
    {
        Money totalTaken;

        // The shop closes only when the purchase succeeded and the wallet now holds enough; a
        // purchase that still leaves the player short keeps it open.
        if(r.Status == PurchaseStatus.OK &&
            User.Player.Wallet.Enough(wherewithal, out totalTaken))
        {
            Finish(true);
        }
    }

    void Finish(bool status)
    {
        foreach(var ctrl in shopItemControllers)
        {
            ctrl.ReceiptReceived -= OnReceiptHandler;
        }

        // Navigation back happens before the callback, so the callback runs after the shop has
        // been dismissed.
        base.Back();

        if(completed != null)
        {
            completed(status);
        }
    }
}
