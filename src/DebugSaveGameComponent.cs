using UnityEngine;

/// <summary>
/// Debug component simply dumping the json formatted save game data to the debug menu.
/// </summary>
public class DebugSaveGameComponent : DebugMenuComponent
{
	#region INNER: DATA

	// our sroll position to handle large text fields
	Vector2 scrollPos = Vector2.zero;

	// the data as a string
	string dataString = string.Empty;

	#endregion
	#region INNER: IMPLEMENTATION

	/// <summary>
	/// Rebuilding the JSON only on a button press keeps large saves from being serialised on every
	/// GUI pass.
	/// </summary>
	public override void DrawGUI()
	{
		GUILayout.BeginVertical();

		// buttons
		DrawOptions();

		// field
		DrawData();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the dump buttons.
	/// </summary>
	void DrawOptions()
	{
		GUILayout.BeginHorizontal();

		if (GUILayout.Button("Dump save game", GUILayout.MinHeight(80)))
		{
			// format data
			this.dataString = JSON.FormatJson(JSON.ToJson(InterstellarProfileManager.CurrentSaveGame, false));
		}
		if (GUILayout.Button("Dump profile", GUILayout.MinHeight(80)))
		{
			// Builds a new save wrapper around the current profile, taking its system data from
			// the profile instead of from the save game.
			SaveGame save = new SaveGame()
			{
				// system
				SystemData = InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem,

				// profile
				Profile = InterstellarProfileManager.CurrentSaveGame.Profile,

				// game data
				GameData = InterstellarProfileManager.CurrentSaveGame.GameData
			};

			// format data
			this.dataString = JSON.FormatJson(JSON.ToJson(save, false));
		}

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the data field.
	/// </summary>
	void DrawData()
	{
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		// The return value is ignored, so edits to the text are thrown away on the next frame.
		GUILayout.TextArea(this.dataString);
		GUILayout.EndScrollView();
	}

	#endregion
}
