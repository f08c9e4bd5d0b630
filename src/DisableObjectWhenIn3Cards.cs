/*
 * Hides its GameObject on enable whenever cards per draw exceeds one.
 */
using CardGameFramework;
using UnityEngine;

public class DisableObjectWhenIn3Cards : MonoBehaviour
{
    void OnEnable()
    {
        if (CardGamelogic.CardsPerDraw > 1)
        {
            gameObject.SetActive(false);
        }
    }
}
