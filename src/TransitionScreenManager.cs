/*
 * Picks a random sprite from the serialized list for this object's Image on every UI state change
 * while enabled. Integer Random.Range excludes the upper bound, so the list needs at least one
 * sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TransitionScreenManager : MonoBehaviour {
    [SerializeField] List<Sprite> spriteImages;

    void OnEnable () {
        UIManager.OnChangeUIStateEvent += DetermineImage;
    }

    void OnDisable () {
        UIManager.OnChangeUIStateEvent -= DetermineImage;
    }

    private void DetermineImage (UIState _state) {
        int index = Random.Range (0, spriteImages.Count);
        GetComponent<Image> ().sprite = spriteImages[index];
    }
}
