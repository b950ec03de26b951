/*
 * Covers the in-game quit dialog. It pauses time, resume starts time again, quit ends the level
 * and counts one attempt, and the back key on the dialog acts as resume. The last test quits a
 * seconds level with one second left and checks that play-on is not offered.
 */
using UnityEngine;
using Xunit;

public class PauseQuitTests
{
    [Fact]
    public void Quit_dialog_pauses_the_game_resume_unpauses_and_quit_ends_it()
    {
        Support.Start();
        var game = Support.Play("Level01");
        var view = Support.Find<GameViewController>();

        view.Back();
        Host.Run(0.2f);
        var dialog = Assert.IsType<QuitGameViewController>(Support.Top);
        Assert.Equal("Get 30 likes", dialog.likesDescriptionText.text);
        Assert.Same(dialog.statusFailed, dialog.likesStatusImage.sprite);
        // Time.timeScale 0 is the pause. The press on a ball below must not use a step, so the
        // steps stay at the level's 10.
        Assert.Equal(0, Time.timeScale);
        Host.Press(game.cupController.balls[0].transform.position);
        Host.Run(1f);
        Assert.Equal(10, game.Progress.Steps);

        dialog.OnResumeBtn();
        Host.Run(0.2f);
        Assert.Same(view, Support.Top);
        Assert.Equal(1, Time.timeScale);
        Support.Tap(game);
        // With time running again, one tap spends one step.
        Assert.Equal(9, game.Progress.Steps);

        view.OnQuitBtn();
        Host.Run(0.2f);
        dialog.OnQuitBtn();
        Host.Run(0.2f);
        var score = game.Progress.Score;
        Support.Tap(game);
        Assert.Equal(9, game.Progress.Steps);
        // After quitting, taps neither spend steps nor add score.
        Assert.Equal(score, game.Progress.Score);
        Host.Run(2f);
        Assert.Equal(1, Time.timeScale);
        // A destroyed Unity object compares as false, so this checks that the game object is gone.
        Assert.False(game);
        Assert.Equal(1, Support.Level("Level01").Data.Attempts);
        Assert.IsType<LevelDescriptionViewController>(Support.Top);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void Back_key_on_the_dialog_resumes_even_after_an_earlier_quit()
    {
        Support.Start();
        Support.Play("Level01");
        Support.Find<GameViewController>().Back();
        Host.Run(0.2f);
        Support.Find<QuitGameViewController>().OnQuitBtn();
        Host.Run(3f);
        Support.Play("Level01");

        Support.Find<GameViewController>().Back();
        Host.Run(0.2f);
        Host.ReleaseKey(KeyCode.Escape);
        Host.Run(0.5f);

        // The earlier quit made the only attempt. Escape on the second dialog resumed the game, so
        // no attempt was added.
        Assert.Equal(1, Support.Level("Level01").Data.Attempts);
        Assert.IsType<GameViewController>(Support.Top);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Seconds_level_quit_in_its_last_second_goes_back_to_the_briefing_without_play_on()
    {
        Support.Start();
        Support.Unlock("Level02");
        var game = Support.Play("Level02");
        // On this level steps count seconds, so 1 means the last second.
        Support.RunUntil(() => game.Progress.Steps == 1);

        Support.Find<GameViewController>().OnQuitBtn();
        Host.Run(0.2f);
        Support.Find<QuitGameViewController>().OnQuitBtn();
        Host.Run(3f);

        Assert.False(game);
        Assert.IsType<LevelDescriptionViewController>(Support.Top);
        Assert.False(Support.Find<PlayOnViewController>().IsVisible);
    }
}
