/*
 * Places this RectTransform at one of two anchored positions according to the hand-layout setting.
 * It applies the current setting on enable and follows GameSettings change events until disabled,
 * so an object that was inactive during a change catches up when re-enabled.
 */
using UnityEngine;

public class ChangePosWhenHandedChanges : MonoBehaviour {
    public Vector3 RightHandPos;
    public Vector3 LeftHandPos;
    void OnEnable () {
        GameSettings.OnRightHandSettingChange += SwapPosition;
        if (GameSettings.RightHandLayout) {
            GetComponent<RectTransform> ().anchoredPosition = RightHandPos;
        } else {
            GetComponent<RectTransform> ().anchoredPosition = LeftHandPos;
        }
    }

    void OnDisable () {
        GameSettings.OnRightHandSettingChange -= SwapPosition;
    }

    void SwapPosition (bool rightHandLayout) {
        if (rightHandLayout) {
            GetComponent<RectTransform> ().anchoredPosition = RightHandPos;

        } else {
            GetComponent<RectTransform> ().anchoredPosition = LeftHandPos;
        }
    }
}
