/*
 * Builds small arrangements of balls with Support.Ball and plays one combo from a chosen ball to
 * check each special ball's rule. The constructor resets the player for every test. The steps test
 * wires a Combo to a Game by hand to see the bonus steps reach the progress.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpecialBallsTests
{
    public SpecialBallsTests() { Support.Fresh(); }

    [Fact]
    public void Painter_recolours_the_combo_and_only_the_painter_goes()
    {
        var painter = Support.Ball<BallPainter>(BallColor.Red, 0);
        painter.config = ScriptableObject.CreateInstance<GameSpritesConfig>();
        painter.config.colorSprites = new List<BallColorSprite>();
        var green = Support.Ball<Ball>(BallColor.Green, 1);
        var yellow = Support.Ball<Ball>(BallColor.Yellow, -1);
        var beyondGreen = Support.Ball<Ball>(BallColor.Green, 2);

        var combo = Support.Play(painter);

        // The balls at -1 and 1 take the painter's Red, but only the painter is activated and
        // scored. The green ball at 2 is not part of the combo and keeps its colour.
        Assert.Equal(new List<Ball> { painter }, combo.ActivatedBalls);
        Assert.DoesNotContain(beyondGreen, combo.Balls);
        Assert.Equal(BallColor.Green, beyondGreen.ballColor);
        Assert.Equal(BallColor.Red, green.ballColor);
        Assert.Equal(BallColor.Red, yellow.ballColor);
        Assert.Equal(painter.score, combo.Score);
    }

    [Fact]
    public void Gift_needs_one_tap_per_state()
    {
        Host.RegisterResource("Effects/Gift/ChangeState", new GameObject("ChangeState"));
        var gift = Support.Ball<BallGift>(BallColor.Red, 0);
        // Two destroy states mean two taps. The first tap only swaps the sprite to
        // destroyStates[1] and scores 0.
        gift.destroyStates = new[] { Support.Ball<Ball>(BallColor.NOColor, 5).spriteRenderer, Support.Ball<Ball>(BallColor.NOColor, 7).spriteRenderer };

        Assert.Equal(0, Support.Play(gift).Score);
        Assert.False(gift.isActivated);
        Assert.Same(gift.destroyStates[1], gift.spriteRenderer);

        Assert.Equal(gift.score, Support.Play(gift).Score);
        Assert.True(gift.isActivated);
    }

    [Fact]
    public void Snow_spreads_to_nobody()
    {
        var snow = Support.Ball<BallSnow>(BallColor.Red, 0);
        var neighbour = Support.Ball<Ball>(BallColor.Red, 1);

        var combo = Support.Play(snow);

        // Even a neighbour of the same colour stays out of the combo.
        Assert.Single(combo.Balls);
        Assert.False(neighbour.isActivated);
    }

    [Fact]
    public void Activated_steps_ball_adds_its_taps_to_the_game()
    {
        var level = ScriptableObject.CreateInstance<LevelConfig>();
        level.stepsCount = 4;
        level.levelLikes = new LevelLikesInfo();
        level.tasks = new List<LevelTaskConfig>();
        var game = new GameObject("Game").AddComponent<Game>();
        // Reflection sets Progress to a progress built from a 4-step level config.
        typeof(Game).GetProperty("Progress").SetValue(game, new GameProgress(level));
        var steps = Support.Ball<BallSteps>(BallColor.Red, 0);

        var combo = new Combo();
        // The combo raises onComboItemActivated for each activated ball. Routing that event into
        // Game's OnBallActivated is what adds the bonus steps.
        combo.onComboItemActivated += item => Support.Call(game, "OnBallActivated", item);
        combo.NewCombo(steps);
        // A single 0.1 s update is enough to activate the steps ball.
        combo.UpdateCombo(0.1f);

        Assert.Equal(4 + steps.bonusSteps, game.Progress.Steps);
    }

    [Fact]
    public void Europe_ball_recolours_neighbours_by_its_flag()
    {
        var europe = Support.Ball<BallEurope>(BallColor.NOColor, 0);
        europe.flagColors = Resources.Load<CountryFlagConfigs>("CountryFlagConfigs");
        europe.SetColor(BallColor.France);
        var left = Support.Ball<Ball>(BallColor.Green, -1);
        var right = Support.Ball<Ball>(BallColor.Green, 1);

        var combo = Support.Play(europe);

        // With the France flag, the left neighbour turns DarkBlue and the right one Red, and only
        // the Europe ball itself is activated.
        Assert.Equal(BallColor.DarkBlue, left.ballColor);
        Assert.Equal(BallColor.Red, right.ballColor);
        Assert.Equal(new List<Ball> { europe }, combo.ActivatedBalls);
    }
}
