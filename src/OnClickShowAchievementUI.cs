/*
 * Clicking this object plays its sound and opens the native achievements view through
 * GameServicesManager.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class OnClickShowAchievementUI : MonoBehaviour, IPointerClickHandler
{
    public AudioClip soundOnClick;
    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Instance.PlaySound(soundOnClick);
        GameServicesManager.ShowAchievement();
    }
}
