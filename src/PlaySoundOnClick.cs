/*
 * Plays audioClip through the shared sound controller's audio source after delayTime seconds
 * whenever the object is clicked, and logs an error instead when no clip is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlaySoundOnClick : MonoBehaviour, IPointerClickHandler
{
    public AudioClip audioClip;
    public float delayTime;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (audioClip != null)
        {
            SoundController.Instance.PlaySoundWithDelay(SoundController.Instance.audioSource, audioClip, delayTime);
        }
        else
        {
            Utilities.DebugLogError("Missing audio clip");
        }
    }
}
