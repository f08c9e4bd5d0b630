/*
 * Plays the card-draw sound through the shared sound controller when PlaySound is invoked.
 */
using UnityEngine;

public class TriggerSoundOnMove : MonoBehaviour
{
    void PlaySound()
    {
        SoundController.Instance.PlayDrawOneCardSound();
    }
}
