/*
 * Tests the coin shop, opened from the main menu wallet and from a sale the player cannot afford.
 * The balance shows 30, pressing the paid pack leaves it unchanged, and each rewarded video adds
 * 5, which shows in both wallet views and in the saved amount. The second test checks that, once
 * the shop has topped up the wallet, the blocked lives purchase completes, the briefing is back on
 * top and the screen history returns to its earlier depth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinShopTests
{
    [Fact]
    public void Shop_shows_the_balance_an_unpaid_pack_adds_nothing_and_a_video_adds_coins()
    {
        Support.Start();
        var main = Support.Find<MainMenuViewController>();
        main.walletController.OnAddMoneyBtn();
        Host.Run(0.2f);

        var shop = Support.Find<ShopViewController>();
        Assert.Same(shop, Support.Top);
        Assert.Equal("30", shop.walletController.balanceText.text);
        var items = shop.contentView.GetComponentsInChildren<ShopItemController>();
        var pack = items.Single(c => c.shopItem is WalletShopItem);
        Assert.True(pack.buyButton.enabled);
        Assert.Equal("$0.99", pack.priceView.amountText.text);

        pack.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Equal("30", shop.walletController.balanceText.text);
        Assert.Same(shop, Support.Top);

        items.Single(c => c.shopItem is WalletRewardedShopItem).OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Equal("35", shop.walletController.balanceText.text);
        Assert.Equal("35", main.walletController.balanceText.text);
        Assert.Equal(35, PlayerPrefs.GetInt("Player.Wallet.Virtual.Amount"));
        Assert.Same(shop, Support.Top);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Sale_short_of_coins_is_retried_under_the_overlay_once_the_shop_covers_it()
    {
        Support.Start();
        // 30 - 18 leaves 12 coins; the two videos below raise the balance to 17 and then 22, by
        // which point the lives refill has gone through.
        User.Player.Wallet.VirtualBalance.Withdrawal(18);
        var lives = User.Player.Inventory.Lives;
        for (int i = 0; i < 10; i++) lives.SpendLife();
        var brief = Support.Brief("Level01");
        var screens = Support.Find<UINavigationController>().history;
        // History depth with the briefing on top; it is compared at the end to show that every
        // dialog stacked since has been removed.
        var depth = screens.Count;
        brief.OnPlayBtn();
        Host.Run(0.2f);

        Support.Find<ShotsViewController>().shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        var shop = Support.Find<ShopViewController>();
        var video = shop.contentView.GetComponentsInChildren<ShopItemController>().Single(c => c.shopItem is WalletRewardedShopItem);
        for (int i = 0; i < 2; i++) { video.OnBuyBtnPressed(); Host.Run(0.2f); }

        Assert.Equal(10, lives.AvailableLivesCount);
        Assert.Same(brief, Support.Top);
        Assert.Equal(2, brief.boostersController.GetComponentsInChildren<BoosterController>().Length);
        Assert.Equal(depth, screens.Count);
        Assert.Empty(Host.Errors);
    }
}
