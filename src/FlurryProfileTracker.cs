using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tracks login and logout events for Flurry data.
/// </summary>

public class FlurryProfileTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to profile events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		InterstellarProfileManager.onUserProfileChanged += OnProfileChanged;
	}
	
	/// <summary>
	/// Unsubscribe from profile events when the tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		InterstellarProfileManager.onUserProfileChanged -= OnProfileChanged;
	}
	#endregion

	#region Private Fields
	/// <summary>
	/// Holds the profile this tracker is subscribed to.
	/// </summary>
	private InterstellarProfile subscribedProfile;
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Invoked when the profile had been changed.
	/// </summary>
	/// <param name="profile">The new profile.</param>
	private void OnProfileChanged(InterstellarProfile profile)
	{
		// Only registered profiles are logged as logins; guest profile changes send nothing. The
		// account already announced (the device's save, then its sign-in) logs once.
		if (profile.IsRegistered && (subscribedProfile == null || subscribedProfile.Id != profile.Id))
		{
			TrackLoginGeneric(profile);
			var eventName = GetEventName(profile.User.socialPlatform);
			// Platforms with no specific event name get only the generic login event.
			if (!string.IsNullOrEmpty(eventName)) TrackLoginSpecific(eventName);
		}
		subscribedProfile = profile;
	}
	
	/// <summary>
	/// Invoked when the login failed because of an error.
	/// </summary>
	/// <param name="platform">The platform the user tried to login to.</param>
	/// <param name="error">The reported error.</param>
	private void OnLoginFailed(UserData.SocialPlatformId platform, WebError error)
	{
		var desc = GetErrorDescription(platform, error);
		TrackLoginFailed(desc);
	}

	private static string GetEventName(UserData.SocialPlatformId platform)
	{
		switch (platform)
		{
		case UserData.SocialPlatformId.email:
				return "Login using email address";
		case UserData.SocialPlatformId.facebook:
				return "Login to FB";
		case UserData.SocialPlatformId.weibo:
				return "Login to Weibo";
		default:
			return null;
		}
	}

	private static string GetErrorDescription(UserData.SocialPlatformId platform, WebError error)
	{
		string desc = "unkown error";
		if (error != null)
		{
			if (error.code == WebErrorLookup.CODE_INTERNAL_ERROR)
			{
				if (platform != UserData.SocialPlatformId.email)
				{
					desc = "Facebook login failed (plugin error)";
				}
			}
			else if (error.code == WebErrorLookup.CODE_UNABLE_TO_CONNECT_TO_SERVER || error.code == WebErrorLookup.CODE_NO_NETWORK_CONNECTION)
			{
				desc = "Unable to connect to server";
			}
		}
		
		return desc;
	}

	/// <summary>
	/// Tracks the login to various platforms.
	/// </summary>
	/// <param name="profile">The profile that logged in.</param>
	private void TrackLoginGeneric(InterstellarProfile profile)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Location",	Hub.Navigation.GameMode.ToString().ToLower() },
			{ "Type",		profile.User.socialPlatform.ToString() }
		};
		
		FlurryWrapper.LogEvent("Login", structure);
	}
	
	/// <summary>
	/// Tracks the login to various platforms.
	/// </summary>
	/// <param name="eventName">The platform specific login event name.</param>
	private void TrackLoginSpecific(string eventName)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Location",	Hub.Navigation.GameMode.ToString().ToLower() }
		};
		
		FlurryWrapper.LogEvent(eventName, structure);
	}

	/// <summary>
	/// Tracks login failures.
	/// </summary>
	/// <param name="error">The description of the error.</param>
	private void TrackLoginFailed(string error)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Location",	Hub.Navigation.GameMode.ToString().ToLower() },
			{ "Fail",		error }
		};
		
		FlurryWrapper.LogEvent("Login failed", structure);
	}
	#endregion
}
