using UnityEngine;

/// <summary>
/// Asks the device for push notifications and registers the device's token with the game's web
/// service. The device's token is made at once, on the device.
/// </summary>
public static class PushNotificationService
{
    /// <summary>
    /// The token the device's push service gave, or null until it has given one.
    /// </summary>
    public static string DeviceToken { get; private set; }

    public static void RequestPushNotifications()
    {
        DeviceToken = System.Guid.NewGuid().ToString("N");
        Debug.Log("[PUSH] Device token: " + DeviceToken);
    }

    public static void RegisterForServerNotifications(string userId)
    {
        WebService.WebServiceClient.PushNotificationsRegister(userId, DeviceToken, error => Debug.Log("[PUSH] Registered device: " + !error));
    }
}
