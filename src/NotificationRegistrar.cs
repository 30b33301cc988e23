/*
 * Registers the current user for server push notifications once the user's profile is registered
 * and a device token exists. It checks the current profile on enable and again whenever the
 * profile changes. Each new attempt first stops any pending wait, so only the most recent
 * registered profile's id is sent.
 */
using System.Collections;
using UnityEngine;

public class NotificationRegistrar : MonoBehaviour 
{
    protected void OnEnable()
    {
        InterstellarProfileManager.onUserProfileChanged += TryRegisterUser;
        TryRegisterUser( InterstellarProfileManager.CurrentSaveGame.Profile );
    }

    protected void OnDisable()
    {
        InterstellarProfileManager.onUserProfileChanged -= TryRegisterUser;
    }
    
    private void TryRegisterUser( InterstellarProfile profile )
    {
        if ( profile.IsRegistered )
        {
            StopCoroutine( "RegisterOnDeviceToken" );
            StartCoroutine( "RegisterOnDeviceToken", profile.Id );
        }
    }

    /// <summary>
    /// Polls once per frame until the push service reports a non-empty device token.
    /// </summary>
    private IEnumerator RegisterOnDeviceToken( string userId )
    {
        Debug.Log( "[PUSH] Waiting for device token." );

        while ( string.IsNullOrEmpty( PushNotificationService.DeviceToken ) )
        {
            yield return null;
        }

        PushNotificationService.RegisterForServerNotifications( userId );
    }
}
