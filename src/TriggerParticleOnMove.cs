/*
 * Plays the card-draw sound once, then emits gold particles around the object every few frames.
 * This stops when the animator reaches the named state, when there is no animator, or when the
 * component is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using CardGameFramework;
using UnityEngine;

public class TriggerParticleOnMove : MonoBehaviour
{
    public string StateName;
    public Animator animator;
    bool isOn = true;
    public float triggerDistance = 0.2f;
    public bool DisableOnAnimationFinish = true;
    public int frameRate = 3;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        SoundController.Instance.PlayDrawOneCardSound();

        int frameCount = 0;
        while (isOn)
        {
            // With frameRate 3, the first burst comes on the fourth frame and then one every third
            // frame; with no animator, the loop ends after that first burst.
            if(frameCount >= frameRate)
            {
                frameCount = 0;
                CardGameParticles.Instance.ShowGoldParticle(gameObject, triggerDistance);
                if (animator == null)
                {
                    break;
                }
                if(animator.GetCurrentAnimatorStateInfo(0).IsName(StateName))
                {
                    isOn = false;
                }
            }
            frameCount++;
            yield return null;
        }
    }

    void OnDisable()
    {
        isOn = false;
    }

    
}
