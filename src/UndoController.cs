using CardGameFramework;
using TMPro;
using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// Drives the undo buttons and counter text. Undos do not run out when ads are off or removed,
/// since no rewarded video can be watched then; otherwise an out-of-undo press raises
/// OnOutOfUndoPress for the reward prompt.
/// </summary>
public class UndoController : MonoBehaviour
{
    public Button[] UndoButtons;
    public TextMeshProUGUI[] undoCountText;
    public static event System.Action OnOutOfUndoPress;
    public static event System.Action<CardMove> OnPressUndoEvent;

    void OnEnable()
    {
        for (int i = 0; i < UndoButtons.Length; i++)
            UndoButtons[i].onClick.AddListener(Undo);
    }

    void OnDisable()
    {
        for (int i = 0; i < UndoButtons.Length; i++)
            UndoButtons[i].onClick.RemoveListener(Undo);
    }

    /// <summary>
    /// The badges show the count, and hide once ads are off or removed. A rewarded video sets the
    /// count without an event, so it is read each frame.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < undoCountText.Length; i++)
        {
            undoCountText[i].transform.parent.gameObject.SetActive(AdController.ShowAd);
            undoCountText[i].text = CardGamelogic.UndoCount.ToString();
        }
    }

    /// <summary>
    /// Callback on UndoButton On Press. Looks up the active gameplay controller each time, since
    /// the game mode decides which one plays.
    /// </summary>
    void Undo()
    {
        CardGamelogic gamelogic = FindObjectOfType<CardGamelogic>();
        if (gamelogic == null || !gamelogic.isFinishDealCard || gamelogic.isCardMoving)
            return;

        if (AdController.ShowAd && CardGamelogic.UndoCount == 0)
        {
            if (OnOutOfUndoPress != null)
            {
                OnOutOfUndoPress();
            }
            return;
        }

        CardMove move = gamelogic.UndoLastMove();
        if (move == null)
            return;
        if (AdController.ShowAd)
        {
            CardGamelogic.UndoCount--;
        }
        if (OnPressUndoEvent != null)
        {
            OnPressUndoEvent(move);
        }
    }
}
