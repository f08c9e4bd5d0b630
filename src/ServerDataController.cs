using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// The values the game tunes: ad rewards and chances, notification timing and the cross-promotion.
/// They are plain inspector fields; nothing is fetched.
/// </summary>
public class ServerDataController : MonoBehaviour {
    public static ServerDataController Instance;
    public int GainHintsPerAd = 3;
    public int GainUndoPerAd = 3;
    // Percentages.
    public int OnNewGameFullScreenAdChance = 30;
    public int OnWinFullScreenAdChance = 30;
    public int OnLostFullScreenAdChance = 30;
    public int PauseMinutesToShowAd = 5;
    public long SecondsToFireLocalNotification = 24 * 60 * 60;
    public eNotificationRepeatInterval LocalNotificationRepeatInterval = eNotificationRepeatInterval.DAY;
    public string xpName;
    public string xpImageURL;
    public string xpStoreURL;

    void Awake () {
        Instance = this;
    }

    public bool IsCrossPromoOn () {
        return !string.IsNullOrEmpty (xpStoreURL);
    }

    public List<string> GetNotifList () {
        return new List<string> (Constants.messages);
    }
}
