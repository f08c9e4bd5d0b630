/*
 * On a pointer click, either switches the global UIManager state with a back sound, or, when
 * ChangeSettingUI is set, switches the settings panel's own state through a statically shared
 * SettingUIManager found on first use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeGameStateOnClick : MonoBehaviour, IPointerClickHandler {
    public UIState newState;
    public bool ChangeSettingUI;
    static SettingUIManager m_settingUIManager;

    public void OnPointerClick (PointerEventData eventData) {
        if (!ChangeSettingUI) {
            SoundController.Instance.PlaySound (SoundController.Instance.buttonBackSound);
            UIManager.Instance.ChangeState (newState);
        } else {
            if (m_settingUIManager == null) {
                m_settingUIManager = FindObjectOfType<SettingUIManager> ();
            }

            m_settingUIManager.ChangeState (newState);
        }
    }
}
