/*
 * Shows or hides a set of objects as the UI state changes. While enabled it listens to UIManager
 * state events; when the new state is listed in activeGameState the objects are activated,
 * otherwise they are deactivated or, with destroyObject set, destroyed. Null entries are skipped,
 * and destroyed objects compare equal to null in Unity, so later changes pass over them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnChangeUIStateBehaviour : MonoBehaviour {
    public GameObject[] gameObjects;
    public List<UIState> activeGameState;
    public bool destroyObject;

    public void OnEnable () {
        UIManager.OnChangeUIStateEvent += OnChangeState;
    }

    public void OnDisable () {
        UIManager.OnChangeUIStateEvent -= OnChangeState;
    }

    void OnChangeState (UIState newState) {
        if (!activeGameState.Contains (newState)) {
            foreach (var gameObject in gameObjects) {
                if (gameObject == null) {
                    continue;
                }

                if (destroyObject) {
                    Destroy (gameObject);
                } else {
                    if (!gameObject.activeSelf) {
                        return;
                    }
                    gameObject.SetActive (false);
                }
            }
        } else {
            foreach (var gameObject in gameObjects) {
                if (gameObject == null) {
                    continue;
                }

                if (gameObject.activeSelf) {
                    return;
                }

                gameObject.SetActive (true);
            }
        }
    }
}
