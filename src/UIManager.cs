using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current UI state, shows the UI prefabs listed for it and tells every listener when it
/// changes.
/// </summary>
public class UIManager : MonoBehaviour {
    /// <summary>
    /// The names of the prefabs (Resources paths) shown while the game is in one state.
    /// </summary>
    [Serializable]
    public class UIStatePrefabs {
        public UIState state;
        public List<string> prefabNames = new List<string> ();
    }

    public static UIManager Instance;
    public static event Action<UIState> OnChangeUIStateEvent;
    public List<UIStatePrefabs> uiStatePrefabs = new List<UIStatePrefabs> ();
    [HideInInspector]
    public UIState currentState;

    List<UIElementBehaviour> shownElements = new List<UIElementBehaviour> ();
    Queue<UIState> pendingStates = new Queue<UIState> ();
    bool isChangingState;

    void Awake () {
        Instance = this;
    }

    IEnumerator Start () {
        ChangeState (UIState.LOADING);
        yield return null;
        ChangeState (UIState.HOME);
    }

    /// <summary>
    /// A change asked for by a listener while the event goes round is queued and applied after it,
    /// so every listener sees the states in order. With ads removed nothing moves the ad screen on,
    /// so it is skipped for GAME.
    /// </summary>
    public void ChangeState (UIState newState) {
        pendingStates.Enqueue (newState);
        if (isChangingState) {
            return;
        }

        isChangingState = true;
        while (pendingStates.Count > 0) {
            var state = pendingStates.Dequeue ();
            if (state == UIState.SHOW_AD_BEFORE_GAME_SCREEN && !AdController.ShowAd) {
                state = UIState.GAME;
            }
            EnterState (state);
        }
        isChangingState = false;
    }

    void EnterState (UIState newState) {
        foreach (var element in shownElements) {
            // An element may already have destroyed itself at the end of its animation.
            if (element != null) {
                element.Exit ();
            }
        }
        shownElements.Clear ();

        currentState = newState;

        var prefabs = uiStatePrefabs.Find (p => p.state == newState);
        if (prefabs != null) {
            foreach (var prefabName in prefabs.prefabNames) {
                var uiObject = (GameObject)Instantiate (Resources.Load (prefabName), transform);
                var element = uiObject.GetComponent<UIElementBehaviour> ();
                element.Init (this);
                element.Enter ();
                shownElements.Add (element);
            }
        }

        if (OnChangeUIStateEvent != null) {
            OnChangeUIStateEvent (newState);
        }
    }

    public void RemoveUIPrefabInUIState (UIState state, string prefabName) {
        uiStatePrefabs.Find (p => p.state == state).prefabNames.Remove (prefabName);
    }
}
