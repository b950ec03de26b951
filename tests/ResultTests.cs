/*
 * Wins Level01 by tapping, then follows the result screen. It counts the score up, fills the
 * rating, shows the new followers and lets the player continue to the menu.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
    [Fact]
    public void Result_counts_the_score_up_settles_the_rating_shows_followers_reports_scores_and_continues_to_the_menu()
    {
        Support.Start();
        var game = Support.Play("Level01");
        while (game.Progress.IsPlaying) Support.Tap(game);
        var result = Support.Find<LevelResultViewController>();
        Support.RunUntil(() => result.IsVisible);
        var score = Support.Level("Level01").Data.Highscores;
        var rating = Support.Level("Level01").Data.Raiting;
        Assert.Equal("Level01", result.titleText.text);

        Host.Run(4f);
        // After 4 s the count is still under the final score and continue is hidden, so pressing
        // it early leaves the result on top.
        Assert.InRange(int.Parse(result.scoreText.text), 1, score - 1);
        Assert.False(result.continueBtn.gameObject.activeSelf);
        result.OnContinueBtn();
        Host.Run(0.2f);
        Assert.Same(result, Support.Top);

        Host.Run(6f);
        Assert.Equal(score.ToString(), result.scoreText.text);
        // Highscores and Raiting were read from saved data before the animation, so they give the
        // final values to compare against.
        Assert.Same(result.ratingProgressView.ratingSprites[rating], result.ratingProgressView.currentRatingImage.sprite);
        Assert.Equal(1f, result.ratingProgressView.currentRatingImage.fillAmount);
        Assert.Equal(string.Format("You got {0} new followers", User.Player.Inventory.Followers.Count), result.newFollowersText.text);
        Assert.True(result.followersPanel.activeSelf);
        Assert.True(result.continueBtn.gameObject.activeSelf);

        result.OnContinueBtn();
        Host.Run(0.5f);
        Assert.True(Support.Find<MainMenuViewController>().IsVisible);
        Assert.Empty(Host.Errors);
    }
}
