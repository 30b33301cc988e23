using UnityEngine;

/// <summary>
/// Asks the device for push notifications and registers the device's token with the game's web
/// service.
/// </summary>
public static class PushNotificationService
{
    /// <summary>
    /// The token the device's push service gave, or null until it has given one.
    /// </summary>
    public static string DeviceToken { get; private set; }

    /// <summary>
    /// This platform has no push service, so no token will come.
    /// </summary>
    public static void RequestPushNotifications()
    {
        Debug.Log(string.Format("[PUSH] No push notification service on {0}.", Application.platform));
    }

    public static void RegisterForServerNotifications(string userId)
    {
        WebService.WebServiceClient.PushNotificationsRegister(userId, DeviceToken, error => Debug.Log("[PUSH] Registered device: " + !error));
    }
}
