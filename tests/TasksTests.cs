/*
 * Drives Level03 by pressing at chosen balls and checks its two tasks. One brush ball brings the
 * second task to zero and ticks its checkmark. Tapping red default balls lowers the first task's
 * count shown in the panel. Once play stops, the level is completed with taps left over and the
 * result screen sits on top of the stack.
 */
using System;
using UnityEngine;
using Xunit;

public class TasksTests
{
    static void Tap(Game game, Predicate<Ball> which)
    {
        // The ball is the first unactivated one that matches. If none matches, it falls back to
        // the first default ball, which may already be activated. Running the host for a second
        // after the press lets the tap resolve.
        var ball = game.cupController.balls.Find(b => !b.isActivated && which(b)) ?? game.cupController.balls.Find(b => b.ballType == BallType.Default);
        Host.Press(ball.transform.position);
        Host.Run(1f);
    }

    [Fact]
    public void Tasks_count_down_by_colour_and_type_and_the_level_completes_before_the_taps_run_out()
    {
        Support.Start();
        Support.Unlock("Level03");
        var game = Support.Play("Level03");
        var tasks = Support.Find<GameViewController>().targetPanelView.GetComponentsInChildren<TaskStateView>();
        // Panel order lines up with Progress.Tasks indexes: tasks[0] starts at 5 and tasks[1] at
        // 1.
        Assert.Equal(new[] { "5", "1" }, Array.ConvertAll(tasks, t => t.countText.text));

        Tap(game, b => b.ballType == BallType.Brush);
        Assert.True(tasks[1].checkmark.enabled);
        Assert.Equal(0, game.Progress.Tasks[1].CountLeft);

        Tap(game, b => b.ballType == BallType.Default && b.ballColor == BallColor.Red);
        Assert.True(game.Progress.Tasks[0].CountLeft < 5);
        Assert.Equal(game.Progress.Tasks[0].CountLeft.ToString(), tasks[0].countText.text);

        while (game.Progress.IsPlaying) Tap(game, b => b.ballType == BallType.Default && b.ballColor == BallColor.Red);
        Assert.True(game.Progress.IsCompleted);
        Assert.True(game.Progress.Steps > 0);

        var result = Support.Find<LevelResultViewController>();
        Support.RunUntil(() => result.IsVisible);
        Assert.True(Support.Level("Level03").IsCompleted);
        Assert.Same(result, Support.Top);
        Assert.Empty(Host.Errors);
    }
}
