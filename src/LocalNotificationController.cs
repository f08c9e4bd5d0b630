/*
 * Schedules a repeating local notification carrying a message picked at random from the server
 * data. Start waits five seconds and chooses the message; only then does it listen for
 * notification-setting and UI-state changes. The first time the UI reaches HOME, and on every
 * later setting change, all pending local notifications are cancelled. If notifications are on,
 * one new notification is then scheduled SecondsToFireLocalNotification seconds ahead, using the
 * server's repeat interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;


public class LocalNotificationController : MonoBehaviour
{
    /// <summary>
    /// Static, so the HOME-triggered scheduling happens once per app run, not once per instance.
    /// </summary>
    private static bool firstRun = true;
    /// <summary>
    /// Lazily loads the saved schedule time, falling back to now plus
    /// SecondsToFireLocalNotification when nothing is saved. The setter caches the value and saves
    /// it as text, which the getter reads back with DateTime.Parse.
    /// </summary>
    public static DateTime nextLocalNotifSchedule
    {
        get
        {
            if (m_nextLocalNotifSchedule == null)
            {
                DateTime defaultSchedule = DateTime.Now.AddSeconds(ServerDataController.Instance.SecondsToFireLocalNotification);
                string value = PlayerPrefs.GetString("NextScheduleNotif", defaultSchedule.ToString());
                m_nextLocalNotifSchedule = DateTime.Parse(value);
            }
            return (DateTime)m_nextLocalNotifSchedule;
        }

        set
        {
            m_nextLocalNotifSchedule = value;
            PlayerPrefs.SetString("NextScheduleNotif", m_nextLocalNotifSchedule.ToString());
        }
    }

    private static DateTime? m_nextLocalNotifSchedule;

    string message;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(5f);
        var notifList = ServerDataController.Instance.GetNotifList();
        // Random.Range with int bounds excludes the maximum, so a list of 4 messages yields an
        // index from 0 to 3.
        int randomIndex = UnityEngine.Random.Range(0, notifList.Count);

        message = notifList[randomIndex];
        GameSettings.OnNotificationSettingChange += GameSettings_OnNotificationSettingChange;

        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
    }

    private void UIManager_OnChangeUIStateEvent(UIState newState)
    {
        if (newState == UIState.HOME && firstRun)
        {
            firstRun = false;
            GameSettings_OnNotificationSettingChange(GameSettings.NotificationOn);
        }
    }

    void OnDisable()
    {
        GameSettings.OnNotificationSettingChange -= GameSettings_OnNotificationSettingChange;
    }

    void OnDestroy()
    {
        UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
    }

    private void GameSettings_OnNotificationSettingChange(bool notificationOn)
    {
        // Cancelling first leaves at most one notification scheduled by this path, and turning the
        // setting off leaves none.
        NPBinding.NotificationService.CancelAllLocalNotification();
        if (notificationOn)
        {
            nextLocalNotifSchedule = DateTime.Now.AddSeconds(ServerDataController.Instance.SecondsToFireLocalNotification);
            NPBinding.NotificationService.RegisterNotificationTypes((NotificationType.ALERT | NotificationType.BADGE | NotificationType.SOUND));
            NPBinding.NotificationService.ScheduleLocalNotification(CreateNotification(ServerDataController.Instance.SecondsToFireLocalNotification, ServerDataController.Instance.LocalNotificationRepeatInterval));
        }
    }

    CrossPlatformNotification CreateNotification(long _fireAfterSec, eNotificationRepeatInterval _repeatInterval)
    {
        // 1) Custom properties
        IDictionary _customData = new Dictionary<string, string>
        {
            { "data", "custom data" }
        };

        // 2) iOS specific properties
        var _iOSProperties = new CrossPlatformNotification.iOSSpecificProperties();
        // The iOS alert action uses the same randomly chosen message as the alert body.
        _iOSProperties.HasAction = true;
        _iOSProperties.AlertAction = this.message;

        // 3) Android specific properties
        var _androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        _androidProperties.ContentTitle = "Solitaire";
        _androidProperties.TickerText = "ticker ticks over here";
        _androidProperties.LargeIcon = "SolitaireNotifIcon.png";

        // 4) Create notification
        var _notification = new CrossPlatformNotification()
        {
            AlertBody = message,
            FireDate = DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval = _repeatInterval,
            SoundName = "Notification.mp3",
            UserInfo = _customData,
            iOSProperties = _iOSProperties,
            AndroidProperties = _androidProperties,
        };

        return _notification;
    }

}
