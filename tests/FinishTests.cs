/*
 * Plays Level01 to the end and checks what follows. The level is saved as completed with one win,
 * followers are awarded by its rating, and the result screen replaces the destroyed game. Continue
 * then returns to the main menu with Level02 unlocked.
 */
using UnityEngine;
using Xunit;

public class FinishTests
{
    [Fact]
    public void Completed_level_saves_awards_followers_unlocks_the_next_and_shows_the_result()
    {
        Support.Start();
        var game = Support.Play("Level01");

        Support.PlayOut(game);

        var level = Support.Level("Level01");
        Assert.True(level.IsCompleted);
        Assert.Equal(1, PlayerPrefs.GetInt("User.Player.Levels.Level01.Wins"));
        Assert.Equal(level.Config.levelLikes.GetFollowersAward(level.Data.Raiting, 0), User.Player.Inventory.Followers.Count);
        Assert.IsType<LevelResultViewController>(Support.Top);
        Assert.False(game);

        Support.Find<LevelResultViewController>().OnContinueBtn();
        Host.Run(1f);

        Assert.True(Support.Find<MainMenuViewController>().IsVisible);
        Assert.True(Support.Level("Level02").IsUnlocked);
        Assert.Empty(Host.Errors);
    }
}
