/*
 * Enables the scene's audio listener in Awake only if sound is on.
 */
using UnityEngine;

public class LoadingSceneBehaviour : MonoBehaviour
{
    public AudioListener audioListener;

    private void Awake()
    {
        audioListener.enabled = GameSettings.SoundOn;
    }
}
