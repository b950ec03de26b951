/*
 * Checks that the sound, music and notification toggles work inverted against the saved settings:
 * turning a toggle on stores 0 and applies it. Also checks that the social button opens its
 * configured address.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void Inverted_toggles_are_saved_and_applied_and_social_buttons_open_their_urls()
    {
        Support.Start();
        var settings = Support.Find<SettingsViewController>();
        settings.navigationController.Push(settings);
        Host.Run(0.5f);

        // With the saved settings enabled, every toggle reads off.
        Assert.False(settings.soundToggle.isOn || settings.musicToggle.isOn || settings.notificationsToggle.isOn);
        Assert.Equal("Version: 1.0.0 Build: 1", settings.versionText.text);

        settings.soundToggle.isOn = true;
        settings.OnSoundToggle();
        settings.musicToggle.isOn = true;
        settings.OnMusicToggle();
        settings.notificationsToggle.isOn = true;
        settings.OnNotificationsToggle();
        settings.OnTwitterBtn();

        Assert.Equal(0, PlayerPrefs.GetInt("Settings.Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Settings.Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("Settings.Notifications"));
        // Sound off sets the global AudioListener volume to 0, and music off mutes the music
        // source.
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Support.Find<SoundManager>().musicSource.mute);
        Assert.Equal("https://twitter.example/example_game", Host.OpenedUrls[0]);
        Assert.Empty(Host.Errors);
    }
}
