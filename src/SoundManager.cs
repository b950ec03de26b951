/*
 * Plays background music and applies the sound settings. The Sound setting toggles global listener
 * volume, and the Music setting mutes a music source that ignores listener volume. It listens for
 * settings updates only while enabled. Losing focus mutes the music and pauses all audio.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

    public AudioSource musicSource;
    public float musicVolume;

    public float volumeFadeSpeed = 1f;

    /// <summary>
    /// A request for the clip already playing is ignored. A new request cancels any fade still
    /// running.
    /// </summary>
    public void SwitchMusic(AudioClip clip) {
        if (musicSource.clip != clip) {
            StopAllCoroutines();
            StartCoroutine(SwitchMusicClip(clip));
        }
    }

    IEnumerator SwitchMusicClip(AudioClip clip) {
        while (true) {
            yield return new WaitForEndOfFrame();
            // Volume drops by musicVolume multiplied by unscaled delta time divided by
            // volumeFadeSpeed each frame. A full fade therefore takes volumeFadeSpeed seconds even
            // while the game is paused; a speed of 1 fades in one second.
            musicSource.volume -= Time.unscaledDeltaTime / volumeFadeSpeed * musicVolume;
            // AudioSource clamps volume at zero, so the fade ends exactly there. The new clip then
            // starts at full volume without fading in.
            if (musicSource.volume == 0) {
                musicSource.clip = clip;
                musicSource.volume = musicVolume;
                musicSource.Play();
                break;
            }
        }
    }

    void UpdateState(Settings settings) {
        AudioListener.volume = settings.Sound ? 1 : 0;
        musicSource.mute = !settings.Music;
    }

    void Awake() {

        // Ignoring listener volume stops the Sound setting, which zeroes listener volume, from
        // silencing the music.
        musicSource.ignoreListenerVolume = true;
        UpdateState(User.Player.Settings);
    }

    void OnEnable() {
        UpdateState(User.Player.Settings);
        User.Player.Settings.updated += UpdateState;

        musicSource.Play();
    }

    void OnDisable() {
        User.Player.Settings.updated -= UpdateState;

        musicSource.Stop();
    }

    void OnApplicationFocus(bool focusStatus) {
        musicSource.mute = !focusStatus;

        AudioListener.pause = !focusStatus;

        // Settings are reapplied on return so that a disabled Music setting overrides the unmute
        // done above.
        if (focusStatus) {
            UpdateState(User.Player.Settings);
        }
    }
}
