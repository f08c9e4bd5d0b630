/*
 * Wraps a UI element's Animator. Init stores the UIManager and caches the Animator, so it must run
 * before Enter or Exit; Enter sets AnimState to 1, and Exit fires the exit trigger.
 */
using UnityEngine;

public class UIElementBehaviour : MonoBehaviour {

    protected UIManager gameController;
    Animator animator;

    public void Init (UIManager gc) {
        gameController = gc;
        animator = GetComponent<Animator> ();
    }

    public void Enter () {
        animator.SetInteger ("AnimState", 1);
    }

    public void Exit () {
        animator.SetTrigger (AnimationHashID.TriggerGameExit);
    }

    public void DestroyObject () {
        Destroy (gameObject);
    }
}
