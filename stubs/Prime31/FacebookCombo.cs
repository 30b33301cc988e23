// Stand-in for Prime31's FacebookCombo and FacebookManager: a login opens a session for the settable test user with the asked permissions; no Facebook is contacted and no dialog is shown.
using System;
using System.Collections.Generic;
using Prime31;

public static class FacebookCombo
{
	/// <summary>
	/// The test user a login signs in as; while the id is empty, every login is cancelled.
	/// </summary>
	public static string userId;
	public static string userName;
	public static string userPictureUrl = string.Empty;

	static List<string> permissions;

	public static bool isSessionValid()
	{
		return permissions != null;
	}

	public static List<string> getSessionPermissions()
	{
		return permissions == null ? new List<string>() : new List<string>(permissions);
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Login(permissions);
	}

	public static void loginWithPublishPermissions(string[] permissions)
	{
		Login(permissions);
	}

	static void Login(string[] asked)
	{
		if (string.IsNullOrEmpty(userId))
		{
			if (FacebookManager.loginFailedEvent != null) FacebookManager.loginFailedEvent(new P31Error("Login cancelled"));
			return;
		}
		if (permissions == null) permissions = new List<string>();
		foreach (string permission in asked)
		{
			if (!permissions.Contains(permission)) permissions.Add(permission);
		}
		if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
	}

	public static void logout()
	{
		permissions = null;
	}

	/// <summary>
	/// With an open session the dialog completes at once, with the options in its result URL.
	/// </summary>
	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		if (!isSessionValid())
		{
			if (FacebookManager.dialogFailedEvent != null) FacebookManager.dialogFailedEvent(new P31Error("No open Facebook session"));
			return;
		}
		List<string> query = new List<string>();
		foreach (KeyValuePair<string, string> option in options) query.Add(option.Key + "=" + Uri.EscapeDataString(option.Value));
		if (FacebookManager.dialogCompletedWithUrlEvent != null) FacebookManager.dialogCompletedWithUrlEvent("fbconnect://success?" + string.Join("&", query));
	}
}

public static class FacebookManager
{
	public static Action sessionOpenedEvent;
	public static Action<P31Error> loginFailedEvent;
	public static Action<string> dialogCompletedWithUrlEvent;
	public static Action<P31Error> dialogFailedEvent;
}
