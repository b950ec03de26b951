/*
 * Follows the music source through a level: menu music while the menu is up, a fade to the game
 * music once the game view appears, and the menu music again after quitting.
 */
using UnityEngine;
using Xunit;

public class MusicTests
{
    [Fact]
    public void Game_view_fades_the_menu_music_out_into_the_game_music_and_back_on_leaving()
    {
        Support.Start();
        var view = Support.Find<GameViewController>();
        var music = Support.Find<SoundManager>().musicSource;
        Assert.Same(view.inMenuMusic, music.clip);
        Assert.True(music.isPlaying);

        Support.Brief("Level01").OnPlayBtn();
        Support.RunUntil(() => view.IsVisible);
        Host.Run(0.5f);
        // Half a second after the game view shows, the menu clip is still fading, so its volume
        // lies between the two ends.
        Assert.InRange(music.volume, 0.1f, 0.9f);
        Assert.Same(view.inMenuMusic, music.clip);

        Host.Run(1f);
        Assert.Same(view.inGameMusic, music.clip);
        Assert.Equal(1f, music.volume);
        Assert.True(music.isPlaying);

        view.OnQuitBtn();
        Host.Run(0.2f);
        Support.Find<QuitGameViewController>().OnQuitBtn();
        Host.Run(4f);
        Assert.Same(view.inMenuMusic, music.clip);
        Assert.Equal(1f, music.volume);
        Assert.Empty(Host.Errors);
    }
}
