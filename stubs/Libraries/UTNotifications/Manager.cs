// Stand-in for UTNotifications (a paid push/local notification asset): the Manager, LocalNotification
// and ReceivedNotification members that msNotificationManager.cs uses. This host has no push or
// notification service, so initialising fails, notifications stay disabled and no event is raised.
using System.Collections.Generic;

namespace UTNotifications
{
    public class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickHandler(ReceivedNotification notification);
        public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);

        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickHandler OnNotificationClicked;
        public event OnNotificationsReceivedHandler OnNotificationsReceived;

        public static Manager Instance { get; } = new Manager();

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId) { return false; }
        public bool NotificationsEnabled() { return false; }
        public void SetNotificationsEnabled(bool enabled) { }
        public void SetBadge(int badgeNumber) { }
        public void CancelAllNotifications() { }
        public void PostLocalNotification(LocalNotification notification) { }
    }

    public class LocalNotification
    {
        public string title;
        public string text;
        public int id;

        public LocalNotification(string title, string text, int id)
        {
            this.title = title;
            this.text = text;
            this.id = id;
        }
    }

    public class ReceivedNotification
    {
        public int id;
        public string title;
        public string text;
        public int badgeNumber;
        public string notificationProfile;
        public IDictionary<string, string> userData;
    }
}
