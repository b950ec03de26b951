/*
 * Settings screen with sound, music and notification toggles, the version text and external links.
 * Toggles are inverted: a toggle that is on means its setting is off, both when loading and when
 * saving. Every handler plays the inherited disappear sound as a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsViewController: UIViewController
{
    public BottomPanelController botomPanelController;

    public Toggle soundToggle;
    public Toggle musicToggle;
    public Toggle notificationsToggle;

    public GameVersion gameVersion;
    public Text versionText;

    public override void ViewWillAppear()
    {
        botomPanelController.Init(User.Player, navigationController);
        UpdateToggles();

        versionText.text = gameVersion.FullText;

        base.ViewWillAppear();
    }

    public override void ViewWillDisappear()
    {
        botomPanelController.Terminate();
        base.ViewWillDisappear();
    }

    void UpdateToggles()
    {
        // A Sound setting of true shows the toggle off, and false shows it on.
        soundToggle.isOn = !User.Player.Settings.Sound;
        musicToggle.isOn = !User.Player.Settings.Music;
        notificationsToggle.isOn = !User.Player.Settings.Notifications;
    }

    public void OnSoundToggle()
    {
        // Stores the inverse of the toggle, matching the inversion in UpdateToggles.
        User.Player.Settings.Sound = !soundToggle.isOn;
        audioSource.PlayOneShot(disappearSFX);
    }

    public void OnMusicToggle()
    {
        User.Player.Settings.Music = !musicToggle.isOn;
        audioSource.PlayOneShot(disappearSFX);
    }

    public void OnNotificationsToggle()
    {
        audioSource.PlayOneShot(disappearSFX);
        User.Player.Settings.Notifications = !notificationsToggle.isOn;
    }

    public void OnFacebookBtn()
    {
        audioSource.PlayOneShot(disappearSFX);
        // Each link button opens a fixed external page.
        Application.OpenURL("https://facebook.example/examplegame");
    }

    public void OnTwitterBtn()
    {
        audioSource.PlayOneShot(disappearSFX);
        Application.OpenURL("https://twitter.example/example_game");
    }

    public void OnInstagramBtn()
    {
        audioSource.PlayOneShot(disappearSFX);
        Application.OpenURL("http://instagram.example/examplegame/");
    }

    public void OnVkontakteBtn()
    {
        audioSource.PlayOneShot(disappearSFX);
        Application.OpenURL("https://vk.example/examplegame");
    }
}
