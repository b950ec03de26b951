/*
 * Runs a seconds level out of time and buys a play-on with coins. It then lets the extra time run
 * out and quits from the second offer, checking that the level is recorded as failed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayOnTests
{
    [Fact]
    public void Play_on_bought_with_coins_adds_10_seconds_and_quitting_it_fails_the_level()
    {
        Support.Start();
        Support.Unlock("Level02");
        var game = Support.Play("Level02");
        Host.Run(30f);
        var playOn = Assert.IsType<PlayOnViewController>(Support.Top);
        Assert.True(playOn.timeTitleText.enabled && !playOn.tapsTitleText.enabled);

        playOn.shopItemController.OnBuyBtnPressed();
        Assert.Equal(10, game.Progress.Steps);
        // The play-on costs 10 of the starting 30 coins and sets the clock to 10 seconds.
        Assert.Equal(20, User.Player.Wallet.VirtualBalance.amount);
        Host.Run(0.5f);
        Assert.IsType<GameViewController>(Support.Top);
        Assert.True(game.Progress.IsPlaying);

        // The 10 bought seconds run out and the same play-on view comes back.
        Host.Run(10f);
        Assert.Same(playOn, Support.Top);
        playOn.OnQuitBtn();
        Host.Run(3f);

        Assert.IsType<LevelDescriptionViewController>(Support.Top);
        Assert.Equal(1, Support.Level("Level02").Data.Attempts);
        Assert.False(Support.Level("Level02").IsCompleted);
        Assert.Contains(Analytics.Events, e => e.name == "Level02_Failed");
        Assert.Empty(Host.Errors);
    }
}
