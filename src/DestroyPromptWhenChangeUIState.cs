/*
 * Destroys the prompt currently shown by UIPromptController whenever the UI manager switches to
 * any state listed in UIState; the listener is attached only while the component is enabled.
 */
using System;
using System.Linq;
using UnityEngine;


public class DestroyPromptWhenChangeUIState : MonoBehaviour
{
    public UIState[] UIState;
    private void OnEnable()
    {
        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;  
    }

    private void OnDisable()
    {
        UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
    }

    void UIManager_OnChangeUIStateEvent(UIState newState)
    {
        if (UIState.Contains(newState))
        {
            UIPromptController.Instance.DestroyCurrentPrompt();
            
        }
    }
}
