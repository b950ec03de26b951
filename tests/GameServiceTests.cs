/*
 * Checks the game service button and score reporting. The first press signs in without showing
 * leaderboards and the second shows them once. Finishing Level01 submits its high score to the
 * total and episode 1 boards, while episode 2 stays at 0.
 */
using Prime31;
using UnityEngine;
using Xunit;

public class GameServiceTests
{
    [Fact]
    public void First_tap_signs_in_a_later_one_opens_leaderboards_and_results_submit_scores()
    {
        Support.Start();
        PlayGameServices.Reset();
        var panel = Support.Find<MainMenuViewController>().botomPanelController;

        panel.OnGameServiceBtn();
        Assert.True(PlayGameServices.isSignedIn());
        Assert.Equal(0, PlayGameServices.LeaderboardsShownCount);
        panel.OnGameServiceBtn();
        Assert.Equal(1, PlayGameServices.LeaderboardsShownCount);

        Support.PlayOut(Support.Play("Level01"));

        var likes = Support.Level("Level01").Data.Highscores;
        Assert.Equal(likes, PlayGameServices.Scores["total_likes"]);
        Assert.Equal(likes, PlayGameServices.Scores["episode1_likes"]);
        Assert.Equal(0, PlayGameServices.Scores["episode2_likes"]);
    }
}
