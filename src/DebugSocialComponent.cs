using UnityEngine;
using System;

/// <summary>
/// Debug menu testing the backend social platform framework.
/// </summary>
public class DebugSocialComponent : DebugMenuComponent
{
	#region INNER: STATE

	// platform selection
	UserData.SocialPlatformId currentSocialPlatformId = UserData.SocialPlatformId.facebook;

	#endregion
	#region INNER: IMPLEMENTATION

	/// <summary>
	/// Called to draw the plugin menu.
	/// </summary>
	public override void DrawGUI()
	{
		DrawSocialDetails();
	}

	/// <summary>
	/// Draws details of the social platfom.
	/// </summary>
	void DrawSocialDetails()
	{
		// begin section
		GUILayout.BeginVertical(string.Empty, GUI.skin.box);

		// draw selected
		DrawPlatform(this.currentSocialPlatformId);

		// filler
		GUILayout.FlexibleSpace();

		// selection
		this.currentSocialPlatformId = SocialSelector(this.currentSocialPlatformId);

		// end section
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws a platform selector using the enumerator.
	/// </summary>
	/// <param name="selectedPlatform"></param>
	UserData.SocialPlatformId SocialSelector(UserData.SocialPlatformId selectedPlatform)
	{
		// draw inside section
		GUILayout.BeginHorizontal();

		// optain the names
		Type type = typeof(UserData.SocialPlatformId);
		// Names come out in the same order as SelectionGrid indexes, so an index maps straight
		// back to a name.
		string[] names = Enum.GetNames(type);

		// we need the index
		int index = Array.IndexOf(names, Enum.GetName(type, selectedPlatform));

		// inject int, get in enum space
		index = GUILayout.SelectionGrid(index, names, names.Length, GUILayout.MinHeight(40));
		// Relies on the stored platform being a named enum value; otherwise IndexOf gives -1 and
		// this indexing fails.
		selectedPlatform = (UserData.SocialPlatformId)Enum.Parse(type, names[index]);

		// end section
		GUILayout.EndHorizontal();

		return selectedPlatform;
	}

	/// <summary>
	/// Draws the social plugin with shortcuts to the user profile if logged in.
	/// <param name="platformId">platfomr id enum</param>
	/// </summary>
	void DrawPlatform(UserData.SocialPlatformId platformId)
	{
		// use it
		GUILayout.BeginVertical();

		// fetch platform
		UserData.SocialPlatform activePlatform = UserData.SocialPlatformManager.GetPlatform(platformId, includeDisabled : true);

		// mention warning
		if (activePlatform == null)
		{
			// A null platform is checked first; the settings check below runs only for platforms
			// that exist.
			GUILayout.Label("Social platform not supported");
		}
		else if (UserData.SocialPlatformManager.IsPlatformSupported(platformId, false) == false)
		{
			// warn if disabled through the build settings
			GUILayout.Label("Warning! Platform has been disabled through the gamesettings.");
		}

		GUILayout.EndVertical();
	}

	#endregion
}
