/*
 * Tests the episode gate. The first test saves the first three levels as won with one follower,
 * boots from the initialization scene and expects the Episode 2 dialog asking for two more of
 * three followers. It then buys the episode with coins from rewarded videos until Level04 unlocks
 * and the saved balance is 0. The second test checks that a first start logs episode 1 as both
 * available and unlocked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EpisodesTests
{
    [Fact]
    public void Completed_episode_makes_the_next_available_and_coins_open_it()
    {
        Support.Fresh();
        foreach (var id in new[] { "Level01", "Level02", "Level03" })
        {
            PlayerPrefs.SetInt("User.Player.Levels." + id, 1);
            PlayerPrefs.SetInt("User.Player.Levels." + id + ".Wins", 1);
        }
        PlayerPrefs.SetInt("User.Player.Inventory.Followers.Count", 1);
        // The prefs are written before the scenes are registered and loaded, so startup finds this
        // progress already saved.
        Scenes.Register();
        Application.LoadLevel(Scenes.Initialization);
        Host.Run(1.5f);

        var dialog = Support.Find<EpisodeAvailableViewController>();
        Assert.Same(dialog, Support.Top);
        Assert.Equal("Episode 2", dialog.titleText.text);
        Assert.Equal("2 more followers to open", dialog.descriptionText.text);
        Assert.Equal("Followers 1/3", dialog.followersText.text);

        dialog.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        var shop = Support.Find<ShopViewController>();
        Assert.Same(shop, Support.Top);
        var video = shop.contentView.GetComponentsInChildren<ShopItemController>().Single(c => c.shopItem is WalletRewardedShopItem);
        // After three videos the shop is still on top; only the fourth lets the purchase complete.
        for (int i = 0; i < 3; i++) { video.OnBuyBtnPressed(); Host.Run(0.2f); }
        Assert.Same(shop, Support.Top);
        video.OnBuyBtnPressed();
        Host.Run(0.5f);

        var opened = Support.Find<EpisodeOpenedViewController>();
        Assert.True(opened.IsVisible);
        Assert.Equal("Episode 2", opened.titleText.text);
        Assert.True(Support.Level("Level04").IsUnlocked);
        Assert.Equal(0, PlayerPrefs.GetInt("Player.Wallet.Virtual.Amount"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void First_start_makes_episode_1_available_and_opens_it()
    {
        Support.Start();

        var events = Analytics.Events.Select(e => e.name).ToList();
        Assert.Contains("Episode1_Available", events);
        Assert.Contains("Episode1_Unlocked", events);
    }
}
