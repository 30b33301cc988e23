/*
 * Logs a "Start Mode" Flurry event one frame after this component is enabled, for the mode set in
 * the inspector. A solar system visited during a journey is logged as Journey, and only at its
 * first system. An unset type logs an error instead.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tracks the usage of a game mode for Flurry data.
/// </summary>
public class FlurryModeTracker : MonoBehaviour
{
	#region Protected Enums
	protected enum TypeIdentifier { None, Galaxy, Journey, SolarSystem, Creator, ShipEditor }
	#endregion

	#region Protected Fields
	[SerializeField]
	protected TypeIdentifier type = TypeIdentifier.None;
	#endregion
	
	#region Protected Methods
	/// <summary>
	/// Invoke the tracking function when the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		// Stopping first keeps an enable/disable/enable within one frame from queuing two delayed
		// runs and logging twice.
		StopCoroutine("DelayedEnable");
		StartCoroutine("DelayedEnable");
	}

	private IEnumerator DelayedEnable()
	{
		// Wait one frame until the system data gets loaded.
		yield return null;
		
		if (type == TypeIdentifier.None)
		{
			Debug.LogError("Tracker not configured. Please remove this tracker.", this);
		}
		else if (type == TypeIdentifier.SolarSystem && JourneyManager.currentJourney != null)
		{
			// Later journey systems send nothing here.
			if (JourneyManager.currentSystemNumber <= 0)
			{
				TrackModeStart(TypeIdentifier.Journey);
			}
		}
		else
		{
			TrackModeStart(type);
		}
	}
	#endregion
	
	#region Private Methods
	protected static void TrackModeStart(TypeIdentifier type)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Session",    InterstellarProfileManager.CurrentSaveGame.GameData.Stats.SessionCount.ToString() },
			{ "Type",       renamer.Replace(type.ToString(), "$1 $2") },
			{ "Time",       FlurryTrackingUtils.FormatTime(InterstellarProfileManager.CurrentSaveGame.GameData.Stats.TotalPlayTime) },
			{ "Research",   InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints.ToString() }
		};
		
		FlurryWrapper.LogEvent("Start Mode", structure);
	}

    /// <summary>
    /// Inserts a space at each lower-to-upper case boundary, so "SolarSystem" becomes "Solar
    /// System" and "ShipEditor" becomes "Ship Editor".
    /// </summary>
    private static Regex renamer = new Regex("([a-z])([A-Z])");
    #endregion
}
