using System;
using UnityEngine;

/// <summary>
/// Compares the screen's width and height every frame and tells listeners when the orientation
/// changes.
/// </summary>
public class OrientationController : MonoBehaviour {
    public static ScreenOrientation CurrentScreenOrientation;
    public static event Action<ScreenOrientation> OnChangeOrientation;

    void Awake () {
        CurrentScreenOrientation = GetScreenOrientation ();
    }

    void Update () {
        var orientation = GetScreenOrientation ();
        if (orientation != CurrentScreenOrientation) {
            CurrentScreenOrientation = orientation;
            if (OnChangeOrientation != null) {
                OnChangeOrientation (orientation);
            }
        }
    }

    static ScreenOrientation GetScreenOrientation () {
        return Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
    }
}
