/*
 * Checks the countdown of a seconds level: one step per second with a tick effect, a time-is-over
 * effect at 5, and the play-on offer at 0. The second test drops the translations to check the
 * fallback time format.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SecondsLevelTests
{
    /// <summary>
    /// Counts live copies of an effect prefab; Instantiate names each copy with a (Clone) suffix.
    /// </summary>
    static int Effects(string name) { return Object.FindObjectsOfType<AutoDestroy>().Count(e => e.name == name + "(Clone)"); }

    [Fact]
    public void Seconds_count_down_one_a_second_with_ticks_then_time_is_over_and_play_ends_at_0()
    {
        Support.Start();
        Support.Unlock("Level02");
        var game = Support.Play("Level02");
        var view = Support.Find<GameViewController>();
        Support.RunUntil(() => game.Progress.Steps == 25);
        var start = Time.time;

        Host.Run(2.5f);
        Assert.Equal(23, game.Progress.Steps);
        Assert.Equal("Time: 00:23", view.stepText.text);
        // Just one tick effect is alive at this moment.
        Assert.Equal(1, Effects("TimeTickEffect"));
        Assert.Equal(0, Effects("TimeIsOverEffect"));

        Support.RunUntil(() => game.Progress.Steps == 5);
        // Counting down from 25 to 5 takes 20 s, one step per second.
        Assert.InRange(Time.time - start, 19.9f, 20.1f);
        Host.RunFrame();
        Assert.Equal(1, Effects("TimeIsOverEffect"));

        Host.Run(5.5f);
        Assert.Equal(0, game.Progress.Steps);
        Assert.False(game.Progress.IsPlaying);
        Assert.Equal("Time: 00:00", view.stepText.text);
        Assert.IsType<PlayOnViewController>(Support.Top);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Seconds_text_keeps_its_own_format_when_the_language_lacks_the_term()
    {
        Support.Start();
        Support.Unlock("Level02");
        Host.RegisterResource("I2Languages", new TextAsset("{}"));

        var game = Support.Play("Level02");

        // Without the term the text has no prefix, only the seconds written as two digits.
        Assert.Equal("00:" + game.Progress.Steps.ToString("D2"), Support.Find<GameViewController>().stepText.text);
    }
}
