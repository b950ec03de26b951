/*
 * Checks combo spreading on hand-placed balls: a tap reaches only touching balls of its colour,
 * activating them over successive updates, and the nth ball scores ten times n.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ComboTests
{
    public ComboTests() { Support.Fresh(); }

    [Fact]
    public void Tap_reaches_touching_same_coloured_balls_and_the_nth_scores_n_times()
    {
        var a = Support.Ball<Ball>(BallColor.Red, 0);
        var b = Support.Ball<Ball>(BallColor.Red, 1);
        var c = Support.Ball<Ball>(BallColor.Red, 2);
        var green = Support.Ball<Ball>(BallColor.Green, 3);
        var far = Support.Ball<Ball>(BallColor.Red, 5);

        var combo = new Combo();
        combo.NewCombo(a);
        combo.UpdateCombo(0.01f);
        Assert.True(combo.IsActive);

        while (combo.IsActive) combo.UpdateCombo(0.1f);

        Assert.Equal(new List<Ball> { a, b, c }, combo.ActivatedBalls);
        Assert.False(green.isActivated || far.isActivated);
        // Three balls give 10 + 20 + 30 = 60.
        Assert.Equal(10 * 1 + 10 * 2 + 10 * 3, combo.Score);
    }
}
