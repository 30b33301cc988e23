// Stand-in for Prime31's FacebookCombo and FacebookManager: a login opens a session for the settable test user with the asked permissions,
// kept in a file as the SDK keeps its session on the device; no Facebook is contacted and no dialog is shown.
using System;
using System.Collections.Generic;
using System.IO;
using Prime31;

public static class FacebookCombo
{
	/// <summary>
	/// The test user a login signs in as; while the id is empty, every login is cancelled.
	/// </summary>
	public static string userId;
	public static string userName;
	public static string userPictureUrl = string.Empty;
	/// <summary>
	/// The test user's friends: the Facebook ids that me/friends answers.
	/// </summary>
	public static string[] userFriends = new string[0];

	/// <summary>
	/// The file the open session is kept in, so that a later start finds it; null keeps it in memory only.
	/// </summary>
	public static string sessionFile;

	// The open session: the id of the user it signed in, then the permissions granted; null while none is open.
	static List<string> session;
	static string readFile;

	static List<string> Session
	{
		get
		{
			if (readFile != sessionFile)
			{
				readFile = sessionFile;
				session = File.Exists(sessionFile) ? new List<string>(File.ReadAllLines(sessionFile)) : null;
			}
			return session;
		}
		set
		{
			session = value;
			if (sessionFile == null) return;
			if (value == null) File.Delete(sessionFile);
			else File.WriteAllLines(sessionFile, value);
		}
	}

	/// <summary>
	/// A session is valid while the user it signed in is the test user.
	/// </summary>
	public static bool isSessionValid()
	{
		return Session != null && Session[0] == userId;
	}

	public static List<string> getSessionPermissions()
	{
		return isSessionValid() ? Session.GetRange(1, Session.Count - 1) : new List<string>();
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
		List<string> granted = getSessionPermissions();
		foreach (string permission in asked)
		{
			if (!granted.Contains(permission)) granted.Add(permission);
		}
		granted.Insert(0, userId);
		Session = granted;
		if (FacebookManager.sessionOpenedEvent != null) FacebookManager.sessionOpenedEvent();
	}

	public static void logout()
	{
		Session = null;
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
