/*
 * Each frame, pressing the chosen key switches the UI manager to the chosen state.
 */
using UnityEngine;

public class DebugUIAnimation : MonoBehaviour
{
    public KeyCode keyChangeUIState;
    public UIState stateToChange;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(keyChangeUIState))
        {
            UIManager.Instance.ChangeState(stateToChange);
        }
    }
}
