/*
 * Keeps three on/off preferences in PlayerPrefs as 1 or 0, and a key never written reads as 1, so
 * each starts on. NotificationOn and RightHandLayout raise their event with the new value after
 * every write, even an unchanged one. SoundOn raises none, so its readers poll it.
 */
using System;
using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs; each is true until the settings screen sets it.
/// </summary>
public static class GameSettings {
    public static event Action<bool> OnNotificationSettingChange;
    public static event Action<bool> OnRightHandSettingChange;

    public static bool SoundOn {
        // Any stored int other than 1 reads as off.
        get { return PlayerPrefs.GetInt ("SoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt ("SoundOn", value ? 1 : 0); }
    }

    public static bool NotificationOn {
        get { return PlayerPrefs.GetInt ("NotificationOn", 1) == 1; }
        set {
            PlayerPrefs.SetInt ("NotificationOn", value ? 1 : 0);
            if (OnNotificationSettingChange != null) {
                OnNotificationSettingChange (value);
            }
        }
    }

    public static bool RightHandLayout {
        get { return PlayerPrefs.GetInt ("RightHandLayout", 1) == 1; }
        set {
            PlayerPrefs.SetInt ("RightHandLayout", value ? 1 : 0);
            if (OnRightHandSettingChange != null) {
                OnRightHandSettingChange (value);
            }
        }
    }
}
