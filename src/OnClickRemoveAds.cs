/*
 * Relays a pointer click on this object to the static OnClickRemoveAdButton event, when anyone
 * listens.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickRemoveAds : MonoBehaviour, IPointerClickHandler {
    public static event Action OnClickRemoveAdButton;

    public void OnPointerClick (PointerEventData eventData) {
        if (OnClickRemoveAdButton != null) {
            OnClickRemoveAdButton ();
        }
    }
}
