using UnityEngine;

/// <summary>
/// Leaves the settings screen. Leaving to HOME goes back to the state the settings were opened
/// from, so settings opened from the in-game menu return to it.
/// </summary>
public class SettingUIManager : MonoBehaviour {
    public GameObject settingPanel;
    [HideInInspector]
    public UIState UIStateBeforeSetting = UIState.HOME;

    public void ChangeState (UIState newState) {
        settingPanel.SetActive (false);
        if (newState == UIState.HOME) {
            newState = UIStateBeforeSetting;
        }
        UIManager.Instance.ChangeState (newState);
    }
}
