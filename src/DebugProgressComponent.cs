using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug panel for editing level, experience, storable resources and ship upgrades, and for saving
/// them to the server.
/// </summary>
public class DebugProgressComponent : DebugMenuComponent
{

	#region INNER: STATE

	// used to know if we should block activity buttons
	bool busy = false;

	#endregion
	#region INNER: DATA

	// column width used for un-expanded labels
	[SerializeField]
	float columnWidth = 200f;

	// log container
	List<string> log = new List<string>();

	#endregion
	#region INNER: Implementation

	/// <summary>
	/// Draws the debug gui.
	/// </summary>
	public override void DrawGUI()
	{
		// store profile for convenience
		InterstellarProfile profile = InterstellarProfileManager.CurrentSaveGame.Profile;

		// draw
		this.DrawProfile(profile);
	}

	// draws the profile
	private void DrawProfile(InterstellarProfile profile)
	{
		GUILayout.BeginVertical();

		// profile
		DrawStatus(profile);

		// separator
		Separator();

		// resources
		DrawResources(profile);

		// separator
		Separator();

		// upgrades
		DrawUpgrades(profile);

		// separator
		Separator();

		// communication
		DrawServerCommunication(profile);

		// separator
		Separator();

		// log
		DrawLog();

		GUILayout.EndVertical();
	}

	// Draws the status of the player
	private void DrawStatus(InterstellarProfile profile)
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label("Player status:", GUILayout.Width(this.columnWidth));

		GUILayout.BeginVertical();
		this.DrawLevel(profile);
		this.DrawExperience(profile.GameData.Resources);
		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the profile's resources.
	/// </summary>
	/// <param name="profile"></param>
	void DrawResources(InterstellarProfile profile)
	{
		ResourceData data = profile.GameData.Resources;

		GUILayout.BeginHorizontal();

		GUILayout.Label("Resources:", GUILayout.Width(this.columnWidth));

		GUILayout.BeginVertical();

		// draw all storable resources, USING ENUMS
		foreach (ResourceType resource in Enum.GetValues(typeof(ResourceType)))
		{
			// only storable resources should set the value
			if (data.IsStorableResource(resource))
			{
				// Only storable resources get a row.
				DrawResource(resource, data);
			}
		}

		GUILayout.EndVertical();
		GUILayout.EndHorizontal(); 
	}

	/// <summary>
	/// Draws the profile's upgrades.
	/// </summary>
	/// <param name="profile"></param>
	void DrawUpgrades(InterstellarProfile profile)
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label("Upgrades:", GUILayout.Width(this.columnWidth));

		GUILayout.BeginVertical();

		// Each upgrade gets one row, drawn in the order the ship holds them.
		foreach (ShipUpgradeData upgrade in profile.GameData.Ship.Upgrades)
		{
			DrawUpgrade(upgrade);
		}

		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the server communication options.
	/// </summary>
	/// <param name="profile"></param>
	void DrawServerCommunication(InterstellarProfile profile)
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label("Server options:", GUILayout.Width(this.columnWidth));

		bool wasEnabled = GUI.enabled;
		// Disables the save button until the save callback clears busy, so only one save runs at a
		// time.
		GUI.enabled = wasEnabled && this.busy == false;

		// save
		if (GUILayout.Button("Save data", GUILayout.MinHeight(35)))
		{
			this.busy = true;

			// save
			InterstellarProfileManager.SaveGameData(
				profile,
				(WebError code) =>
				{
					// Cleared whatever the error code is; the result shows in the log.
					this.busy = false;
					this.Log((code == WebError.None) ? "Save successful!" : "Save failed: " + code);
				});
		}

		GUI.enabled = wasEnabled;

		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Draws the debug log.
	/// </summary>
	void DrawLog()
	{
		GUILayout.BeginHorizontal();

		GUILayout.BeginHorizontal(GUILayout.Width(this.columnWidth));
		GUILayout.Label("Log:");
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Clear", GUILayout.Width(45), GUILayout.MinHeight(35)))
		{
			this.log.Clear();
		}
		GUILayout.Space(5);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginVertical();

		for (int i = this.log.Count - 1; i >= 0; i--)
		{
			GUILayout.Label(string.Format("> {0}", this.log[i]));
		}

		GUILayout.EndVertical();

		GUILayout.EndHorizontal();
	}

	// draws level
	private void DrawLevel(InterstellarProfile profile)
	{
		// draw property
		DrawProperty(
			"Level:", 
			profile.Level,
			(int newValue) =>
			{
				// change values 
				newValue = Mathf.Clamp(newValue, 0, GameSettings.Maximumlevel);

				// actual change?
				if (newValue != profile.Level)
				{
					// apply experience
					profile.GameData.Resources.Experience = GameSettings.GetXPReqForLevel(newValue);
				}
			}, 1);
	}
	
	// draws experience
	private void DrawExperience(ResourceData data)
	{
		// experience
		DrawProperty(
			"XP:",
			data.Experience,
			(int newValue) =>
			{
				// change values 
				newValue = Mathf.Max(newValue, 0);

				// actual change?
				if (newValue != data.Experience)
				{
					// apply
					data.Experience = newValue;
				}
			}, 25, 2500);
	}

	/// <summary>
	/// Draw the given resource type.
	/// </summary>
	/// <param name="type"></param>
	void DrawResource(ResourceType type, ResourceData data)
	{
		string label = string.Format("{0}:", type.ToString());
		// Captured for this frame; the setter turns the new value into a delta against it.
		int value = data.GetAmount(type);

		DrawProperty(label, value, (int newValue) => 
		{
			// different value items

			// research
			if (type == ResourceType.ResearchPoints)
			{
				// Research points are set directly and floored at zero, instead of going through
				// AddResource.
				data.ResearchPoints = Mathf.Max(newValue, 0);
			}
			else
			{
				// resource
				int deltaValue = newValue - value;

				// add to current resource amount
				data.AddResource(type, deltaValue);
			}
		}, 100, 10000);
	}

	/// <summary>
	/// Draws the given upgrade.
	/// </summary>
	/// <param name="data"></param>
	void DrawUpgrade(ShipUpgradeData data)
	{
		string label = string.Format("{0}:", data.Type.ToString());

		DrawProperty(label, data.Level, (int newValue) =>
		{
			// change values 
			data.Level = Mathf.Clamp(newValue, 0, Hub.Ship.Upgrades.GetLevelCap(data.Type));
		}, 1);
	}

	// draws a property with multiple options
	private void DrawProperty(string label, int value, Action<int> setter, params int[] increments)
	{
		GUILayout.BeginHorizontal(GUILayout.MinHeight(35));

		// label
		GUILayout.Label(label, GUILayout.Width(this.columnWidth));
		GUILayout.Label(value.ToString());

		GUILayout.FlexibleSpace();

		// remove
		Color backUp = GUI.color;
		GUI.color = backUp * new Color(1f, .5f, .5f, 1f);
		// Minus buttons run from the largest step to the smallest, so with steps 25 and 2500 the
		// row reads -2500 -25 +25 +2500.
		for (int i = increments.Length - 1; i >= 0; --i)
		{
			if (GUILayout.Button(string.Format("- {0}", increments[i]), GUILayout.Width(50), GUILayout.Height(35)))
			{
				// Setters get the raw result, which can be negative; each setter applies its own
				// clamp.
				setter.Invoke(value - increments[i]);
			}
		}

		// add
		GUI.color = backUp * new Color(.5f, 1f, .5f, 1f);
		for (int i = 0; i < increments.Length; ++i)
		{
			if (GUILayout.Button(string.Format("+ {0}", increments[i]), GUILayout.Width(50), GUILayout.Height(35)))
			{
				setter.Invoke(value + increments[i]);
			}
		}
		GUI.color = backUp;

		// spacer to right allign reset button
		GUILayout.Space(50);

		// reset
		if (GUILayout.Button("RESET", GUILayout.MinWidth(35), GUILayout.MinHeight(35)))
		{
			// RESET passes 0 through the same setter, so the same clamps and the delta logic still
			// apply.
			setter.Invoke(0);
		}
		
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Dumps a message to the log.
	/// </summary>
	/// <param name="message"></param>
	void Log(string message)
	{
		this.log.Add(message);

		if (this.log.Count > 20)
		{
			this.log.RemoveAt(0);
		}
	}

	/// <summary>
	/// Draws the debug separator.
	/// </summary>
	void Separator()
	{
		// line colors
		Color lineColor = GUI.color;
		GUI.color = lineColor * new Color(1, 1, 1, .5f);

		// start
		GUILayout.Label(string.Empty, GUI.skin.button, GUILayout.Height(5));

		GUI.color = lineColor;
	}

	#endregion
}
