/*
 * Plays the score animation once for every card the card logic moves to a pile, by firing the
 * animator's score trigger; the handler is attached only while the component is enabled.
 */
using UnityEngine;
using TMPro;
using CardGameFramework;

public class FlyingScore : MonoBehaviour
{
    public static FlyingScore Instance; 
    public TextMeshProUGUI text;
    public Transform ScorePoint;
    public Animator animator;
    Vector3 m_initPos; 

    private void OnEnable()
    {
        CardGamelogic.CardMovedToPileEvent += CardGamelogic_CardMovedToPileEvent;
    }

    private void CardGamelogic_CardMovedToPileEvent(CardGamelogic obj)
    {
        animator.SetTrigger(AnimationHashID.ScoreTrigger);
    }

    private void OnDisable()
    {
        CardGamelogic.CardMovedToPileEvent -= CardGamelogic_CardMovedToPileEvent;
    }
}
