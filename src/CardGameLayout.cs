using UnityEngine;

/// <summary>
/// Where the cards of one gameplay controller lie: the deck and drawn card holders, the pile, and
/// the 28 pyramid slots. Slot 0 is the apex, then row by row, left to right; row r holds r + 1
/// cards and each card covers the lower half of the two above it.
/// </summary>
public class CardGameLayout : MonoBehaviour
{
    public Transform DeckHolder;
    public Transform DrawnCardHolder;
    public Vector3 PyramidApex = new Vector3(0, 3.6f, 0);
    // x between neighbours in a row, y between rows
    public Vector2 SlotSpacing = new Vector2(1.05f, 0.7f);
    public Vector3 PilePosition = new Vector3(2.6f, -3.2f, 0);
    public float DrawnCardsFanSpacing = 0.35f;
    // drag speed, in squared pixels per frame, above which a dragged card grows
    public float TriggerScaleMag = 400f;
    // growth of a dragged card per pixel moved
    public float ScaleCardOffset = 0.001f;

    /// <summary>
    /// True when the screen's width over height lies in the 4:3 or the 3:4 band of Constants.
    /// </summary>
    public static bool IsTablet
    {
        get
        {
            float aspect = (float)Screen.width / Screen.height;
            return (aspect >= Constants.aspect43_min && aspect <= Constants.aspect43_max)
                || (aspect >= Constants.aspect34_min && aspect <= Constants.aspect34_max);
        }
    }

    /// <summary>
    /// Each row lies 0.01 nearer the camera than the one above, so a card shows over those it covers.
    /// </summary>
    public Vector3 GetSlotPosition(int slot)
    {
        int row = 0;
        while (slot > row)
        {
            row++;
            slot -= row;
        }
        return PyramidApex + new Vector3((slot - row * 0.5f) * SlotSpacing.x, -row * SlotSpacing.y, -row * 0.01f);
    }

    /// <summary>
    /// What to take from DrawnCardHolder's position for a drawn card at indexInFan (0 to 2, from the
    /// back of the fan to its top) with depth cards beneath it: the fan runs to the right, 0.0025
    /// nearer the camera for each card beneath.
    /// </summary>
    public Vector3 GetOffsetPositionFor3CardsDraw(int indexInFan, int depth)
    {
        return new Vector3(-indexInFan * DrawnCardsFanSpacing, 0, depth * 0.0025f);
    }
}
