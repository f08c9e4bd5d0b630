/*
 * Fills a prompt with its message and button callbacks and runs its exit animation.
 * PlayExitAnimation sets the animator trigger. When the animator leaves the state carrying
 * OnExitPromptAnimation, that behaviour calls FinishedExitAnimation, which raises
 * OnFinishedExitAnimtionEvent so the owner can destroy the prompt.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPromptBehaviour : MonoBehaviour
{
    public Button[] buttons;
    public Button closeButton;    
    public TextMeshProUGUI textUI;
    public Animator animator;

    public event Action OnFinishedExitAnimtionEvent;

    /// <summary>
    /// Hash of the trigger name, computed on the first enable and shared by all prompts; -1 marks
    /// it as unset.
    /// </summary>
    private static int TriggerPromptAnimation = -1;
    private void OnEnable()
    {
        if (TriggerPromptAnimation == -1)
        {
            TriggerPromptAnimation = Animator.StringToHash("TriggerPromptAnimation"); ;
        }

    }

    public virtual void Init(string message, UnityEngine.Events.UnityAction closeButtonCallback, params UnityEngine.Events.UnityAction[] callbacks)
    {
        if (textUI == null || string.IsNullOrEmpty(message))
        {
            Utilities.DebugLogError("Text UI is null or message empty");
        }
        else
        {
            textUI.text = message;
        }

        // Callbacks go to buttons by position, and any beyond the buttons array are logged and
        // skipped. Listeners are added, not replaced, so a second Init stacks them.
        for (int _iter = 0; _iter < callbacks.Length; _iter++)
        {
            AssignButtonCallback(_iter, callbacks[_iter]);
        }

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(closeButtonCallback);
        }

    }

    public void AssignButtonCallback(int buttonIndex, UnityEngine.Events.UnityAction callback)
    {
        if (this.buttons.Length <= buttonIndex)
        {
            Utilities.DebugLogError("index of out range");
            return;
        }

        buttons[buttonIndex].onClick.AddListener(callback);
    }

    public void PlayExitAnimation()
    {
        if (animator == null)
        {
            return;
        }
        animator.SetTrigger(TriggerPromptAnimation);

    }

    public void FinishedExitAnimation()
    {
        if (OnFinishedExitAnimtionEvent != null)
        {
            OnFinishedExitAnimtionEvent();
        }
    }
}
