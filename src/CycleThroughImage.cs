/*
 * Shows one button at a time from backgroundImage and labels it with its sprite's name. Clicking
 * the visible button hides all of them, steps to the next one, wrapping from the last back to the
 * first, and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CycleThroughImage : MonoBehaviour
{
    public Button[] backgroundImage;
    public Text name;
    int currentIndex = 0;

    /// <summary>
    /// Expects at least one button whose Image has a sprite, because index 0 is shown at start.
    /// </summary>
    void Start()
    {
        foreach (Button item in backgroundImage)
        {
            item.onClick.AddListener(EnableNextOne);
            item.gameObject.SetActive(false);
        }

        name.text = backgroundImage[currentIndex].gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name;

        backgroundImage[currentIndex].gameObject.SetActive(true);
    }

    void EnableNextOne()
    {
        Utilities.DebugLog("click");

        foreach (Button item in backgroundImage)
        {
            item.gameObject.SetActive(false);
        }

        currentIndex++;

        if(currentIndex >= backgroundImage.Length)
        {
            currentIndex = 0;
        }

        name.text = backgroundImage[currentIndex].gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name;

        backgroundImage[currentIndex].gameObject.SetActive(true);
    }
}
