namespace UTNotifications
{
    /// <summary>
    /// No explicit values, so APNS is 0 and WNS is 3.
    /// </summary>
    public enum PushNotificationsProvider
    {
        APNS,//for iOS
        FCM, //for android
        ADM, //for amazon devices
        WNS //for UWP
    }
}
