/*
 * Checks three tools. CompleteAllLevels marks every scenario level completed within one frame.
 * FixEffect gives the score labels under its listed objects a hundreds digit, so scores show three
 * digits. LogScreens writes the navigation stack to the console.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    [Fact]
    public void Complete_all_levels_unlocks_and_completes_every_level()
    {
        Support.Fresh();
        new GameObject("Tools").AddComponent<CompleteAllLevels>();
        Host.RunFrame();

        Assert.All(User.Player.GameScenario.ScenarioLevels, l => Assert.True(l.IsCompleted));
    }

    [Fact]
    public void Fix_effects_gives_labels_a_hundreds_digit_and_labels_show_three_digits()
    {
        Support.Fresh();
        var effect = new GameObject("Effect");
        var label = new GameObject("Label").AddComponent<ScoreCountLabel>();
        label.transform.SetParent(effect.transform);
        label.centerHelper = label.transform;
        // The digit renderers are assigned by reflection through public fields named plus, single
        // and dec. No hundred renderer exists, so FixEffects has to supply it.
        foreach (var name in new[] { "plus", "single", "dec" })
        {
            var digit = new GameObject(name).AddComponent<SpriteRenderer>();
            digit.transform.SetParent(label.transform);
            typeof(ScoreCountLabel).GetField(name).SetValue(label, digit);
        }
        label.numbersSprites = new Sprite[10];
        // Each sprite is named after its digit, so concatenated sprite names read as the displayed
        // number.
        for (int i = 0; i < 10; i++) label.numbersSprites[i] = new Sprite(i.ToString());
        var fix = new GameObject("Fix").AddComponent<FixEffect>();
        fix.gameObjects = new System.Collections.Generic.List<GameObject> { effect };

        fix.FixEffects();
        // 1500 needs four digits, and the assertions expect it capped at 999.
        label.SetScore(1500);

        Assert.Equal("hundred", label.hundred.name);
        Assert.Equal("999", label.hundred.sprite.name + label.dec.sprite.name + label.single.sprite.name);

        // A two-digit score leaves the hundreds digit disabled.
        label.SetScore(42);
        Assert.False(label.hundred.enabled);
        Assert.Equal("42", label.dec.sprite.name + label.single.sprite.name);
        var center = label.centerHelper.localPosition;
        // Setting the same score again must leave centerHelper where it was, so centring does not
        // drift.
        label.SetScore(42);
        Assert.Equal(center, label.centerHelper.localPosition);

        label.SetScore(7);
        // Going from one digit to three has to re-enable the digits that 7 hid.
        label.SetScore(123);
        Assert.True(label.hundred.enabled && label.dec.enabled);
    }

    [Fact]
    public void Log_screens_logs_the_screen_stack()
    {
        // Dialogs are left open so that EpisodeOpened is still on the screen stack when it is
        // logged.
        Support.Start(closeDialogs: false);
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured and restored in finally, so a throwing LogScreens does not
        // leave the capture in place.
        Console.SetOut(output);
        try { Support.Find<UINavigationController>().LogScreens(); }
        finally { Console.SetOut(console); }

        Assert.Contains("MainMenu", output.ToString());
        Assert.Contains("EpisodeOpened", output.ToString());
    }
}
