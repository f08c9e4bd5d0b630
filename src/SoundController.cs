using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the game's sounds as one-shots. Nothing plays while sound is turned off in the settings.
/// </summary>
public class SoundController : MonoBehaviour {
    public static SoundController Instance;
    public AudioClip buttonBackSound;
    public AudioClip buttonForwardSound;
    public AudioClip tapCardSound;
    public AudioClip tapBlockCardSound;
    public AudioClip outOfMoveButtonPressSound;
    public AudioClip hintSound;
    public AudioClip soundOnSelectingGameMode;
    public AudioClip drawOneCardSound;
    public AudioSource mainSource;
    public AudioSource audioSource;

    void Awake () {
        Instance = this;
    }

    public void PlaySound (AudioClip clip, float volume = 1) {
        if (!GameSettings.SoundOn) {
            return;
        }
        mainSource.PlayOneShot (clip, volume);
    }

    public void PlayDrawOneCardSound (float volume = 1) {
        PlaySound (drawOneCardSound, volume);
    }

    /// <summary>
    /// Plays the clip on the given source after delayTime plus extraDelay seconds.
    /// </summary>
    public void PlaySoundWithDelay (AudioSource source, AudioClip clip, float delayTime, float extraDelay = 0f) {
        StartCoroutine (PlaySoundAfter (source, clip, delayTime + extraDelay));
    }

    IEnumerator PlaySoundAfter (AudioSource source, AudioClip clip, float delay) {
        yield return new WaitForSeconds (delay);
        if (GameSettings.SoundOn) {
            source.PlayOneShot (clip, 1f);
        }
    }
}
