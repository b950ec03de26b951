/*
 * Follows the Level01 briefing with no lives left. It shows the title, ratings, target and task,
 * and Play opens the lives dialog instead of starting. Once a life is added, Play spends it and
 * hands over to the game screen only after about two seconds.
 */
using UnityEngine;
using Xunit;

public class BriefingTests
{
    [Fact]
    public void Briefing_shows_the_level_opens_lives_without_any_and_play_spends_one_then_starts_after_2s()
    {
        Support.Start();
        var lives = User.Player.Inventory.Lives;
        // Ten spends are taken to empty the lives; AvailableLivesCount later reads 0 after one is
        // added and spent.
        for (int i = 0; i < 10; i++) lives.SpendLife();
        var brief = Support.Find<LevelDescriptionViewController>();
        Support.Find<MainMenuViewController>().botomPanelController.OnPlayBtn();
        Host.Run(0.2f);

        Assert.Same(brief, Support.Top);
        Assert.Equal("Level01", brief.titleText.text);
        Assert.Same(brief.levelRatingSprites[0], brief.ratingImage.sprite);
        Assert.Same(brief.targetRatingSprites[1], brief.targetRatingImage.sprite);
        Assert.Equal("30", brief.targetScoreText.text);
        Assert.Equal("Get 30 likes in 10 taps", brief.taskDescriptionText.text);
        Assert.Equal("0", brief.shotsCountText.text);

        brief.OnPlayBtn();
        Host.Run(0.2f);
        Assert.IsType<ShotsViewController>(Support.Top);

        Support.Top.Back();
        lives.AddLife();
        Host.Run(0.2f);
        Assert.Equal("1", brief.shotsCountText.text);

        brief.OnPlayBtn();
        // At 1.5 s the life is already spent but the briefing is still on top; one more second,
        // 2.5 s in all, passes the delay.
        Host.Run(1.5f);
        Assert.Equal(0, lives.AvailableLivesCount);
        Assert.Same(brief, Support.Top);

        Host.Run(1f);
        Assert.IsType<GameViewController>(Support.Top);
        Assert.Same(Support.Level("Level01"), Support.Find<Game>().currentLevel);
        Assert.Empty(Host.Errors);
    }
}
