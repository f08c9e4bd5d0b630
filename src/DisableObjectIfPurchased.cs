/*
 * Deactivates its game object on enable once ads are off after an ad-removal purchase.
 */
using UnityEngine;

public class DisableObjectIfPurchased : MonoBehaviour
{

    void OnEnable ()
    {
        if (!AdController.ShowAd)
            gameObject.SetActive (false);
    }
}
