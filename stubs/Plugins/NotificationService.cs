// Stand-in for the Native Plugins local notification service of the device: it keeps the scheduled
// notifications for the run and prints each one; cancelling clears them. Nothing is ever delivered.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType
    {
        ALERT = 1,
        BADGE = 2,
        SOUND = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        MINUTE,
        HOUR,
        DAY,
        WEEK,
        MONTH,
        YEAR
    }

    public class CrossPlatformNotification
    {
        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }
            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string TickerText { get; set; }
            public string LargeIcon { get; set; }
        }

        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public string SoundName { get; set; }
        public IDictionary UserInfo { get; set; }
        public iOSSpecificProperties iOSProperties { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }
    }

    public class NotificationService
    {
        readonly List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification> ();

        public void RegisterNotificationTypes (NotificationType _notificationTypes)
        {
            Debug.Log ("NotificationService: notification types registered: " + _notificationTypes);
        }

        /// <summary>
        /// Only keeps and prints the notification; unlike the plug-in, nothing is handed to the
        /// device to fire at FireDate.
        /// </summary>
        public void ScheduleLocalNotification (CrossPlatformNotification _notification)
        {
            scheduled.Add (_notification);
            Debug.Log (string.Format ("NotificationService: notification scheduled: \"{0}\" at {1}, repeat {2}", _notification.AlertBody, _notification.FireDate, _notification.RepeatInterval));
        }

        public void CancelAllLocalNotification ()
        {
            Debug.Log (string.Format ("NotificationService: {0} scheduled notifications cancelled", scheduled.Count));
            scheduled.Clear ();
        }
    }
}
