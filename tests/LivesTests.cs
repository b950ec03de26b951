/*
 * Drives the lives flow through the real menus and checks that saved lives survive a culture
 * change. The first test empties every life and tries to play. It then checks that the lives
 * screen comes up, and that both the paid pack and the free video send the player back to the
 * briefing. The second test spends a life under one culture, drops the cached player and reads the
 * saved values back under another culture.
 */
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LivesTests
{
    [Fact]
    public void No_lives_open_the_lives_screen_which_a_pack_or_a_video_closes()
    {
        Support.Start();
        var lives = User.Player.Inventory.Lives;
        // Ten spends take the full stock of 10 down to zero, so the next press of play cannot
        // start the level.
        for (int i = 0; i < 10; i++) lives.SpendLife();
        var brief = Support.Brief("Level01");
        brief.OnPlayBtn();
        Host.Run(0.2f);

        var shots = Support.Find<ShotsViewController>();
        Assert.Same(shots, Support.Top);
        Assert.Equal("0", shots.shotsCountText.text);
        // Each life takes 20 minutes, so just after the last spend the countdown reads 19:xx.
        Assert.StartsWith("19:", shots.shotsTimerText.text);

        shots.shopItemController.OnBuyBtnPressed();
        Host.Run(0.2f);
        Assert.Equal(10, lives.AvailableLivesCount);
        // The pack costs 20 of the starting balance of 30, which leaves 10.
        Assert.Equal(10, PlayerPrefs.GetInt("Player.Wallet.Virtual.Amount"));
        Assert.Same(brief, Support.Top);
        Assert.Equal("10", brief.shotsCountText.text);

        for (int i = 0; i < 10; i++) lives.SpendLife();
        brief.OnPlayBtn();
        Host.Run(0.2f);
        var free = shots.GetComponentInChildren<FreeShotController>();
        free.OnFreeShotBtn();
        Host.Run(0.2f);
        Assert.Equal(1, lives.AvailableLivesCount);
        Assert.Same(brief, Support.Top);
        Assert.False(AudioListener.pause);
        Assert.True(free.availableView.activeSelf && free.freeShotBtn.enabled);
        Assert.False(free.loadingView.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Saved_lives_and_time_level_clock_read_the_same_after_the_device_culture_changes()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            Support.Fresh();
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            User.Player.Inventory.Lives.SpendLife();
            var refill = User.Player.Inventory.Lives.RefillTime;
            var updated = User.Player.GameScenario.TimeEpisode.UpdatedTime;

            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Clearing this private static field makes the next User.Player read rebuild the
            // player from saved prefs. If the field is renamed, GetField returns null and SetValue
            // throws.
            typeof(User).GetField("player", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

            Assert.Equal(9, User.Player.Inventory.Lives.AvailableLivesCount);
            Assert.Equal(refill, User.Player.Inventory.Lives.RefillTime);
            Assert.Equal(updated, User.Player.GameScenario.TimeEpisode.UpdatedTime);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }
}
