// Stand-in for the UTNotifications plug-in and the device's notification service: keeps the pending notifications, one per id.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class Manager : MonoBehaviour
    {
        public class Notification
        {
            public int triggerInSeconds;
            public int intervalSeconds;
            public string title;
            public string text;
            public string profile;
        }

        public Dictionary<int, Notification> pending = new Dictionary<int, Notification>();

        private static Manager _instance;
        private bool _initialized;

        public static Manager Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<Manager>();
                }
                if (!_instance)
                {
                    _instance = new GameObject("UTNotificationsManager").AddComponent<Manager>();
                }
                return _instance;
            }
        }

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            _initialized = true;
            return true;
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            ScheduleNotificationRepeating(triggerInSeconds, 0, title, text, id, userData, notificationProfile);
        }

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null)
        {
            if (!_initialized)
            {
                Debug.LogError("UTNotifications: not initialized");
                return;
            }
            // userData is dropped here; UTNotifications keeps it and hands it back with a received
            // notification.
            pending[id] = new Notification { triggerInSeconds = firstTriggerInSeconds, intervalSeconds = intervalSeconds, title = title, text = text, profile = notificationProfile };
        }

        public void CancelNotification(int id)
        {
            pending.Remove(id);
        }
    }
}
