/*
 * On start, tells the Animator whether save data exists (0 yes, 1 no) and unregisters the
 * LoadingImage prefab from the LOADING state.
 */
using CardGameFramework;
using UnityEngine;

public class LoadingImageBehaviour : MonoBehaviour {

    void Start () {
        GetComponent<Animator> ().SetInteger (AnimationHashID.HasSaveData, PlayerStateController.HasSavedData ? 0 : 1);
        UIManager.Instance.RemoveUIPrefabInUIState (UIState.LOADING, "LoadingImage");
    }
}
