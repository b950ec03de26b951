/*
 * Shop item assets and how each one is bought. Every item reports its price through a callback and
 * finishes BeginBuy with a Receipt. On success it calls Apply, which subclasses override to grant
 * their reward before chaining to the base, which logs an analytics event. Wallet items pay from
 * the player's wallet, real-money items go through IAPService (bypassed in debug builds), and
 * rewarded items go through the ad service. Titles and descriptions come from localization keyed
 * by the asset name, with the inspector text as fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


#region Base



public abstract class ShopItem : ScriptableObject {
    public string title;

    public string Title {
        get {
            string title= string.Empty;

			// Uses the asset name; for example, an asset named Coins100 looks up "Coins100_Title".
			string localizedKey= string.Format("{0}_Title", name);


            if (I2.Loc.LocalizationManager.TryGetTermTranslation(localizedKey, out title)) {
                return title;
            }
            else return this.title;
        }
    }


    public string description;

    public virtual string Description {
        get {
			string description= string.Empty;

			string localizedKey= string.Format("{0}_Description", name);
          
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(localizedKey, out description)) {
                return description;
            }
            else return this.description;
        }
    }

    public Sprite icon;

    public AudioClip purchaseSound;

    Money itemPrice;

    public abstract void GetPrice(System.Action<Money> callback); 

    /// <summary>
    /// restored is true only when Apply is called from Restore, which lets the base classes skip
    /// analytics for restored purchases.
    /// </summary>
    protected abstract void Apply(Player player, bool restored = false);

    /// <summary>
    /// Does nothing by default. Real-money and rewarded-video items override it to re-apply their
    /// reward.
    /// </summary>
    public virtual void Restore(Player player) {}

    public abstract void BeginBuy(Player player, System.Action<Receipt> callback);
}
#endregion

#region VirtualMoney
public class VirtualMoneyShopItem : ShopItem {
    public InAppProduct product;
    public Money price;

    public override void GetPrice(System.Action<Money> callback) {
        // Invokes the callback at once, without a null check.
        callback(price);
    }

    protected override void Apply(Player player, bool restored = false) {
        if (!restored) {
            var arguments = new Dictionary<string, string>();
            arguments.Add("Item", name);
            arguments.Add("TimeSpentInGame", User.GameExperience.TimeSpent.ToString());
            arguments.Add("NumberOfSessions", User.GameExperience.SessionsCount.ToString());
            arguments.Add("NumberOfCompletedLevels", User.Player.GameScenario.CompletedScenarioLevelsCount.ToString());
            arguments.Add("NumberOfFollowers", User.Player.Inventory.Followers.Count.ToString());
            Analytics.LogEvent("Purchase_" + name, arguments,false);
        }
    }

    public override void BeginBuy(Player player, System.Action<Receipt> callback) {
        var receipt = new Receipt(name, name);
        receipt.Price = price;
        Money shortage;
        // When the wallet falls short, Enough fills shortage with the missing amount. Money is
        // withdrawn only after this check passes.
        if (player.Wallet.Enough(price, out shortage)) {
            player.Wallet.Withdrawal(price);            
            // The reward is granted only after the money has been taken.
            Apply(player);
            receipt.Status = PurchaseStatus.OK;
        }
        else {
            // The shortage is formatted through its own currency format for the message.
            receipt.ErrorMessage = "Not Enoigh Money, reminder: " + shortage.FullAmountText;
            receipt.Status = PurchaseStatus.Failed;
            receipt.Shortage = shortage;
        }

        if (callback != null)
            callback(receipt);

    }
}
#endregion


#region Consumables
public class ConsumableShopItem : VirtualMoneyShopItem {

    public BallType itemID;
    public int count;

    protected override void Apply(Player player, bool restored = false) {
        // Looks up the consumable by the enum value's name and adds count of it before logging.
        var item = player.Inventory.GetConsumableItem(itemID.ToString());
        item.Add(count);
        base.Apply(player);

    }

}
#endregion


#region Lives
public class ShotsPackShopItem : VirtualMoneyShopItem {

    protected override void Apply(Player player, bool restored = false) {
        // Refills lives, then logs the purchase.
        player.Inventory.Lives.Refill();
        base.Apply(player);
    }

}
#endregion

#region Episodes
public class UnlockEpisodeShopItem : VirtualMoneyShopItem {

    protected override void Apply(Player player, bool restored = false) {
        // If no episode is available, the purchase still succeeds and is logged, but nothing is
        // opened.
        if (player.GameScenario.AvailableEpisode != null)
            player.GameScenario.AvailableEpisode.ForceOpen();
        base.Apply(player);

    }

}
#endregion
#region RealMoney
public class RealMoneyShopItem : ShopItem {

    public InAppProduct product;

    public override void GetPrice(System.Action<Money> callback) {
        IAPService.Instance.GetPrice(product, callback);
    }

    protected override void Apply(Player player, bool restored = false) {
        if (!restored) {
            var arguments = new Dictionary<string, string>();
            arguments.Add("Item", name);

            arguments.Add("TimeSpentInGame", User.GameExperience.TimeSpent.ToString());
            arguments.Add("NumberOfSessions", User.GameExperience.SessionsCount.ToString());
            arguments.Add("NumberOfCompletedLevels", User.Player.GameScenario.CompletedScenarioLevelsCount.ToString());
            arguments.Add("NumberOfFollowers", User.Player.Inventory.Followers.Count.ToString());

            Analytics.LogEvent("Purchase_" + name, arguments,false);
        }
    }
    public override void BeginBuy(Player player, System.Action<Receipt> callback) {
        // In debug builds the store is bypassed: the reward is granted at once and OK is reported
        // without any charge.
        var isDebug = Debug.isDebugBuild;
        if (isDebug) {
            Apply(player);
            var receipt = new Receipt(name, name);
            receipt.Status = PurchaseStatus.OK;
            if (callback != null)
                callback(receipt);

        }
        else {
            // The receipt is built only inside the store callback. On failure Apply is skipped and
            // Failed is reported. The transaction id is not copied into the receipt.
            IAPService.Instance.Purchase(product, (status,trans) => {
                var receipt = new Receipt(name, name);
                receipt.Status = status ? PurchaseStatus.OK : PurchaseStatus.Failed;

                if (status) {
                    Apply(player);
                }
                if (callback != null)
                    callback(receipt);

            });
        }
    }

    /// <summary>
    /// Called by IAPService for each restored product id. Passing true makes this class's Apply
    /// skip analytics.
    /// </summary>
    public override void Restore(Player player) {
            Apply(player, true);
    }


}

#endregion
#region NoAds
public class NoAdsShopItem : RealMoneyShopItem {

    protected override void Apply(Player player, bool restored = false) {
        // Switches ads off in settings before chaining to the base logging.
        player.Settings.Advertisement = false;
        base.Apply(player);
    }

}

#endregion
#region Wallet
public class WalletShopItem : RealMoneyShopItem {

    public Money itemMoney;

    /// <summary>
    /// Shows the granted amount instead of localized text.
    /// </summary>
    public override string Description {
        get {
            return itemMoney.FullAmountText;
        }
    }

    protected override void Apply(Player player, bool restored = false) {

        // Credits User.Player's wallet with itemMoney.
        User.Player.Wallet.Deposit(itemMoney);
        base.Apply(player);
    }

}
#endregion

#region PlayOn
/// <summary>
/// Has no overrides, so it buys and logs exactly like a plain wallet item.
/// </summary>
public class PlayOnShopItem : VirtualMoneyShopItem {


}

#endregion

#region Rewarded Videos

public class RewardedVideoShopItem : ShopItem {
    /// <summary>
    /// The callback runs only when a video is ready. Otherwise the caller receives no price. The
    /// price is shown as "Free".
    /// </summary>
    public override void GetPrice(System.Action<Money> callback) {
        Debug.Log("Video Is Available: " + AdvService.Instance.IsRewardedVideoAvailable);

        if (AdvService.Instance.IsRewardedVideoAvailable) {
            var money = new Money(MoneyType.Free);
            money.amount = 0;
            money.amountText = "Free";

            callback(money);
        }
    }



    protected override void Apply(Player player, bool restored = false) {
        if (!restored) {
            var arguments = new Dictionary<string, string>();
            arguments.Add("Item", name);
            arguments.Add("TimeSpentInGame", User.GameExperience.TimeSpent.ToString());
            arguments.Add("NumberOfSessions", User.GameExperience.SessionsCount.ToString());
            arguments.Add("NumberOfCompletedLevels", User.Player.GameScenario.CompletedScenarioLevelsCount.ToString());
            arguments.Add("NumberOfFollowers", User.Player.Inventory.Followers.Count.ToString());
            Analytics.LogEvent("Purchase_" + name, arguments,false);
        }
    }

    public override void BeginBuy(Player player, System.Action<Receipt> callback) {
        var receipt = new Receipt(name, name);

        if (AdvService.Instance.IsRewardedVideoAvailable) {
            // Game audio is paused for the video and resumed in the callback whatever the outcome.
            AudioListener.pause = true;
            AdvService.Instance.ShowRewardedVideo((videoWasShown) => {
                AudioListener.pause = false;
                // A video that was not shown gives Canceled. When no video is available at all,
                // the branch below gives Failed.
                receipt.Status = videoWasShown ? PurchaseStatus.OK : PurchaseStatus.Canceled;
                if (receipt.Status == PurchaseStatus.OK) {
                    Apply(player);
                }
                if (callback != null)
                    callback(receipt);
            });
        }
        else {
            receipt.Status = PurchaseStatus.Failed;
            if (callback != null)
                callback(receipt);
        }

    }

    public override void Restore(Player player) {
        // Passing true makes this class's Apply skip analytics.
        Apply(player, true);
    }

}



public class WalletRewardedShopItem : RewardedVideoShopItem {

    public Money itemMoney;

    public override string Description {
        get {
            return itemMoney.FullAmountText;
        }
    }

    protected override void Apply(Player player, bool restored = false) {
        // Credits User.Player's wallet with itemMoney before chaining to the base.
        User.Player.Wallet.Deposit(itemMoney);
        base.Apply(player);
    }

}



public class ShotsRewardedShopItem : RewardedVideoShopItem {

    public int shotsCount = 1;

    protected override void Apply(Player player, bool restored = false) {
        // Adds one life per count, with a default of 1; a count of zero or less adds none.
        for (int i = 0; i < shotsCount; i++) {
            player.Inventory.Lives.AddLife();
        }
        base.Apply(player);
    }

}
#endregion
