/*
 * Writes saved progress into prefs, boots through the initialization scene and checks what the
 * main menu renders from that data. The second test swaps in an empty translation asset to check
 * the fallback text of the episode header.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void Menu_shows_posts_followers_wallet_level_states_photos_and_time_levels()
    {
        Support.Fresh();
        var key = "User.Player.Levels.Level01";
        // Level01 is saved as won with highscore 65 and rating 2. The table shows this as
        // completed with ratingSprites[2], and the next level as unlocked.
        PlayerPrefs.SetInt(key, 1); PlayerPrefs.SetInt(key + ".Highscores", 65); PlayerPrefs.SetInt(key + ".Raiting", 2); PlayerPrefs.SetInt(key + ".Wins", 1);
        PlayerPrefs.SetInt("User.Player.Inventory.Followers.Count", 2);
        Scenes.Register();
        Application.LoadLevel(Scenes.Initialization);
        Host.Run(1.5f);

        var main = Support.Find<MainMenuViewController>();
        Assert.True(main.IsVisible);
        Assert.Equal("1", main.postsCountText.text);
        Assert.Equal("2", main.followersCountText.text);
        // 30 is the starting balance of the wallet.
        Assert.Equal("30", main.walletController.balanceText.text);
        var table = main.levelTableController.tableItems;
        Assert.True(table[0].completedView.activeSelf);
        Assert.Same(table[0].ratingSprites[2], table[0].ratingImage.sprite);
        Assert.True(table[1].unlockedView.activeSelf);
        Assert.True(table[2].lockedView.activeSelf && table[3].lockedView.activeSelf);
        // With only 2 followers the second episode stays locked; opening it needs 3.
        var header = Assert.Single(main.levelTableController.episodeItems);
        Assert.Equal("Episode 2", header.episodeNum.text);
        Assert.True(header.lockedView.activeSelf);
        // Only the first list row is active, and it carries Level01's rating and large image.
        Assert.Equal(new[] { true, false, false, false }, main.levelListController.listItems.Select(i => i.gameObject.activeSelf));
        Host.Run(0.2f);
        var row = main.levelListController.listItems[0];
        Assert.True(row.ratingImage.gameObject.activeSelf && row.photoImage.gameObject.activeSelf);
        Assert.Same(Resources.Load<Sprite>(Support.Level("Level01").Config.LargeImagePath), row.photoImage.sprite);
        Assert.False(main.levelListController.noPicturesView.activeSelf);
        var time = main.timeLevelListController;
        Assert.True(time.noPicturesView.activeSelf && time.availableTimeLevelMarker.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Episode_header_keeps_its_own_format_when_the_language_lacks_the_term()
    {
        Support.Start();
        Host.RegisterResource("I2Languages", new TextAsset("{}"));
        var header = Support.Find<MainMenuViewController>().levelTableController.episodeItems[0];

        // Episodes[1] is labelled Episode 2 even though the empty translation asset has no entry
        // for the term.
        header.Setup(User.Player.GameScenario.Episodes[1]);

        Assert.Equal("Episode 2", header.episodeNum.text);
    }
}
