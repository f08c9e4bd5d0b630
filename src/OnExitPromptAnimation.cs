/*
 * When the animator leaves this state, tells the UIPromptBehaviour on the same object that its
 * exit animation has finished.
 */
using UnityEngine;

public class OnExitPromptAnimation : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        UIPromptBehaviour uiPromptMono = animator.GetComponent<UIPromptBehaviour>();
        uiPromptMono.FinishedExitAnimation();
    }
}
