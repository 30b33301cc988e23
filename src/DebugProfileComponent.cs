using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Debug menu testing the interstellar profile login methods as well as the overall state.
/// </summary>
public class DebugProfileComponent : DebugMenuComponent
{
	#region INNER: STATE

	// logging in state
	bool loggingIn = false;

	// scroll position of menu
	Vector2 scroll = new Vector2();

	#endregion
	#region INNER: DATA

	// left column width used for un-expanded labels
	[SerializeField]
	float labelColumnWidth = 170.0f;

	// right column width used for values
	[SerializeField]
	float valueColumnWidth = 240.0f;

	// registration information
	string email = string.Empty;
	string password = string.Empty;

	// log container
	List<string> log = new List<string>();

	#endregion
	#region INNER: IMPLEMENTATION

	/// <summary>
	/// Draws the debug gui.
	/// </summary>
	public override void DrawGUI()
	{
		// Read on every IMGUI pass, so the shown values always reflect the live save game rather
		// than a snapshot.
		InterstellarProfile profile = InterstellarProfileManager.CurrentSaveGame.Profile;

		// begin scroll
		this.scroll = GUILayout.BeginScrollView(this.scroll);

		// begin section
		GUILayout.BeginVertical();

		// connection status
		this.DrawConnectionStatus();

		// separator
		this.Separator();

		// profile(s) information
		this.DrawProfileDetails(profile);

		// login options
		this.Separator();
		this.DrawLoginOptions(profile);

		// temporary log
		this.Separator();
		this.DrawLog();

		// end section
		GUILayout.EndVertical();

		// end scroll
		GUILayout.EndScrollView();
	}

	// Callback triggered when we attempt to log-in.
	void OnLogin(WebError code, LoginResult result)
	{
		// Cleared before the result is checked so the login buttons come back whether the call
		// succeeded or failed.
		this.loggingIn = false;

		// check response
		if (code == WebError.None)
		{
			// A conflict still counts as a successful login here; it is only reported, not
			// resolved.
			this.Log((result.HasConflict) ? "Logged in with conflict!" : "Login successful!");
		}
		else
		{
			this.Log("Login failed!");
		}
	}

	/// <summary>
	/// Draws the connection status and information.
	/// </summary>
	void DrawConnectionStatus()
	{
		GUILayout.BeginHorizontal();

		// label
		GUILayout.Label("Connection status:", GUILayout.Width(this.labelColumnWidth));

		// value
		GUILayout.Label(Application.internetReachability.ToString());

		// end
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the basic profile details.
	/// </summary>
	/// <param name="profile"></param>
	void DrawProfileDetails(InterstellarProfile profile)
	{
		GUILayout.BeginHorizontal();

		// label
		GUILayout.Label("Profile:", GUILayout.Width(this.labelColumnWidth));

		// value
		GUILayout.BeginVertical();
		// Both labels come from the registration flag alone, not from the user details below.
		this.DrawString("Type:", (profile.IsRegistered) ? "REGISTERED" : "NOT REGISTRED");
		this.DrawString("Id:", profile.Id);

		GUILayout.BeginHorizontal();
		GUILayout.Label("User info:", GUILayout.Width(this.labelColumnWidth));
		this.DrawUserDetails(profile.User);
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Solar System:", GUILayout.Width(this.labelColumnWidth));
		this.DrawSolarSystemDetails(profile.SolarSystemId);
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the login options, if not logged in.
	/// </summary>
	/// <param name="profile"></param>
	void DrawLoginOptions(InterstellarProfile profile)
	{
		GUILayout.BeginHorizontal();

		// label
		GUILayout.Label("Login options:", GUILayout.Width(this.labelColumnWidth));

		if (profile.IsRegistered)
		{
			// login and logout options
			if (GUILayout.Button("Logout", GUILayout.Width(this.valueColumnWidth), GUILayout.MinHeight(40)))
			{
				// The registered branch offers only logout; the login buttons appear once the
				// profile is no longer registered.
				InterstellarProfileManager.Logout(true);

				this.Log("Logout successful");
			}
		}
		else
		{
			// The previous GUI.enabled is kept so a disabled parent stays disabled and the state
			// is restored after the buttons.
			bool wasEnabled = GUI.enabled;
			// Blocks a second login request while one is pending; OnLogin re-enables the buttons.
			GUI.enabled = wasEnabled && this.loggingIn == false;

			// registration / login with email
			this.DrawEmailLogin();

			// login with social media
			this.DrawSocialLogin();

			// auto login
			this.DrawAutoLogin();

			GUI.enabled = wasEnabled;
		}

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the email authentication options.
	/// </summary>
	void DrawEmailLogin()
	{
		GUILayout.BeginVertical(GUILayout.MinWidth(this.valueColumnWidth));

		if (GUILayout.Button("Register with EMAIL", GUILayout.MinHeight(40)))
		{
			// Set before the request is sent, in case the callback runs straight away and clears
			// it again.
			this.loggingIn = true;

			this.Log(string.Format("Register new account ({0})...", this.email));
			// The display name is fixed; email and password are sent exactly as typed, even when
			// empty.
			InterstellarProfileManager.RegisterEmail(this.email, this.password, "Email User", this.OnLogin);
		}
		if (GUILayout.Button("Login with EMAIL", GUILayout.MinHeight(40)))
		{
			this.loggingIn = true;

			this.Log(string.Format("Login with email ({0})...", this.email));
			InterstellarProfileManager.LoginEmail(this.email, this.password, this.OnLogin);
		}

		GUILayout.BeginHorizontal();
		GUILayout.Label("Email:");
		GUILayout.FlexibleSpace();
		// The fields are drawn after the buttons, so a click uses the text as it stood at the end
		// of the previous frame.
		this.email = GUILayout.TextField(this.email, GUILayout.Width(140), GUILayout.MinHeight(40));
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.Label("Password:");
		GUILayout.FlexibleSpace();
		this.password = GUILayout.PasswordField(this.password, '*', GUILayout.Width(140), GUILayout.MinHeight(40));
		GUILayout.EndHorizontal();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the social platform login options.
	/// </summary>
	void DrawSocialLogin()
	{
		GUILayout.BeginVertical(GUILayout.MinWidth(this.valueColumnWidth));

		// iterate all
		foreach (UserData.SocialPlatformId current in System.Enum.GetValues(typeof(UserData.SocialPlatformId)))
		{
			// no use to show if not supported
			if (UserData.SocialPlatformManager.IsPlatformSupported(current, false))
			{
				// The upper-cased enum name is used both for the button caption and for the log
				// line.
				string name = current.ToString().ToUpper();

				if (GUILayout.Button(string.Format("Login with {0}", name), GUILayout.MinHeight(40)))
				{
					this.loggingIn = true;

					this.Log(string.Format("Login with {0}...", name));
					InterstellarProfileManager.LoginSocial(current, this.OnLogin);
				}
			}
		}

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the automatic login options.
	/// </summary>
	void DrawAutoLogin()
	{
		GUILayout.BeginVertical(GUILayout.MinWidth(this.valueColumnWidth));

		// auto login
		if (GUILayout.Button("Auto-Login", GUILayout.MinHeight(40)))
		{
			this.loggingIn = true;

			this.Log("Auto login...");
			InterstellarProfileManager.AutoLogin(this.OnLogin);
		}

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the profile's user details.
	/// </summary>
	/// <param name="user"></param>
	void DrawUserDetails(UserData.SocialUser user)
	{
		GUILayout.BeginVertical();
		this.DrawString("Name:", user.name);
		this.DrawString("Platform:", user.socialPlatform.ToString());
		this.DrawString("Social id:", user.socialId);
		this.DrawString("Email:", user.email);
		// The stored password is shown in plain text in this panel.
		this.DrawString("Password:", user.password);
		this.DrawString("Picture:", user.pictureUrl);
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the solar system data.
	/// </summary>
	/// <param name="id"></param>
	void DrawSolarSystemDetails(string id)
	{
		GUILayout.BeginVertical();
		this.DrawString("Id:", id);
		// Meta data and body configuration are looked up separately, so either one can show as
		// missing while the other is loaded.
		this.DrawString("Meta data:", (SolarSystemDataManager.GetBasicSolarSystemData(id) != null) ? "LOADED" : "MISSING");
		this.DrawString("Body configuration:", (SolarSystemDataManager.GetSolarSystemData(id) != null) ? "LOADED" : "MISSING");
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the debug log.
	/// </summary>
	void DrawLog()
	{
		GUILayout.BeginHorizontal();

		GUILayout.BeginHorizontal(GUILayout.Width(this.labelColumnWidth));
		GUILayout.Label("Log:");
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Clear", GUILayout.Width(45), GUILayout.MinHeight(35)))
		{
			this.log.Clear();
		}
		GUILayout.Space(5);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginVertical();

		// Walks the list backwards so the newest entry is drawn at the top.
		for (int i = this.log.Count - 1; i >= 0; i--)
		{
			GUILayout.Label(string.Format("> {0}", this.log[i]));
		}

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Dumps a message to the log.
	/// </summary>
	/// <param name="message"></param>
	void Log(string message)
	{
		this.log.Add(message);

		// Keeps at most 20 entries; adding a 21st drops the oldest.
		if (this.log.Count > 20)
		{
			this.log.RemoveAt(0);
		}
	}

	/// <summary>
	/// Draws the default string ui as a horizontal section.
	/// </summary>
	/// <param name="label"></param>
	/// <param name="value"></param>
	void DrawString(string label, string value)
	{
		// Null and empty values get the same placeholder, so an empty field never collapses its
		// row.
		if (string.IsNullOrEmpty(value))
		{
			value = "<< no value >>";
		}

		GUILayout.BeginHorizontal();

		GUILayout.Label(label, GUILayout.Width(this.labelColumnWidth));
		GUILayout.Label(value, GUILayout.MinWidth(this.valueColumnWidth));
	
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the debug separator.
	/// </summary>
	void Separator()
	{
		// line colors
		Color lineColor = GUI.color;
		// Multiplying only the alpha by 0.5 dims the separator without changing its tint; the
		// colour is restored afterwards.
		GUI.color = lineColor * new Color(1, 1, 1, .5f);

		// spacer
		GUILayout.Space(3);

		// start
		GUILayout.Label(string.Empty, GUI.skin.button, GUILayout.Height(5));

		// end spacer
		GUILayout.Space(3);

		GUI.color = lineColor;
	}

	#endregion
}
