/*
 * Plays Level01 through the test harness and checks that one tap costs a step and scores at least
 * ten points, with the score and taps texts in the HUD following the progress. The second test
 * loads a language resource with no terms and checks that the taps label keeps its own format.
 */
using UnityEngine;
using Xunit;

public class TapsLevelTests
{
    [Fact]
    public void Taps_spend_steps_combos_score_and_the_hud_follows()
    {
        Support.Start();
        var game = Support.Play("Level01");
        var view = Support.Find<GameViewController>();

        Assert.Equal(20, game.cupController.balls.Count);
        Assert.Equal("Taps: 10", view.stepText.text);
        Assert.Equal("30", view.targetPanelView.scoreTargetText.text);

        // The return value is false here, and the cup still holds 20 balls afterwards.
        var ball = Support.Tap(game);

        Assert.False(ball);
        Assert.Equal(9, game.Progress.Steps);
        Assert.True(game.Progress.Score >= 10);
        Assert.Equal(game.Progress.Score.ToString(), view.scoreText.text);
        Assert.Equal("Taps: 9", view.stepText.text);
        Assert.Equal(20, game.cupController.BallsCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Taps_text_keeps_its_own_format_when_the_language_lacks_the_terms()
    {
        Support.Start();
        // This is registered before Play so that the level starts with a language file that holds
        // no terms.
        Host.RegisterResource("I2Languages", new TextAsset("{}"));

        Support.Play("Level01");

        Assert.Equal("Taps: 10", Support.Find<GameViewController>().stepText.text);
    }
}
