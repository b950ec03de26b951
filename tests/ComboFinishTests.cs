/*
 * Plays real levels to check combo outcomes. In Level01 it taps until one tap removes at least
 * four balls, which must leave exactly one Brush, and the cup must hold 20 balls after every tap.
 * In Level04, the tap after the score passes 20 must bring one Europe ball of colour France.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComboFinishTests
{
    static int Count(Game game, BallType type) { return game.cupController.balls.Count(b => b.ballType == type); }

    [Fact]
    public void Big_combo_spawns_the_reward_crossed_thresholds_queue_special_balls_and_the_cup_refills()
    {
        Support.Start();
        Support.Unlock("Level04");
        var game = Support.Play("Level01");
        for (int removed = 0; removed < 4;)
        {
            Assert.True(game.Progress.IsPlaying);
            var before = game.cupController.balls.ToList();
            Support.Tap(game);
            // Removed balls compare as false, like any destroyed Unity object, so !b over the
            // snapshot counts them.
            removed = before.Count(b => !b);
            Assert.Equal(removed >= 4 ? 1 : 0, Count(game, BallType.Brush));
            Assert.Equal(20, game.cupController.balls.Count);
        }

        game = Support.Play("Level04");
        while (game.Progress.Score <= 20) Support.Tap(game);
        Support.Tap(game);
        var europe = Assert.Single(game.cupController.balls, b => b.ballType == BallType.Europe);
        Assert.Equal(BallColor.France, europe.ballColor);
        Assert.Equal(20, game.cupController.balls.Count);
        Assert.Empty(Host.Errors);
    }
}
