using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks Journey mode usage for Flurry data.
/// </summary>
public class FlurryJourneyTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to journey events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		ExploreManager.ExploreStarted		+= OnExploreStarted;
		JourneyManager.JourneyCompleted		+= OnJourneyCompleted;
	}
	
	/// <summary>
	/// Unsubscribe from journey events when the tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		ExploreManager.ExploreStarted		-= OnExploreStarted;
		JourneyManager.JourneyCompleted		-= OnJourneyCompleted;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Called when an exploration had been launched.
	/// </summary>
	private void OnExploreStarted()
	{
		if (JourneyManager.currentJourney != null)
		{
			// A system number of zero or less means the first system of the journey, so the
			// journey start is sent only then, before its first step.
			if (JourneyManager.currentSystemNumber <= 0)
			{
				TrackJourneyStarted();
			}
			
			TrackJourneySystem();
		}
	}

	/// <summary>
	/// Called when a journey is completed.
	/// </summary>
	private void OnJourneyCompleted()
	{
		// Completion is always followed by the result-screen event; both are sent on the same
		// call.
		TrackJourneyCompleted();
		TrackJourneyResultScreenVisited();
	}

	/// <summary>
	/// Tracks the fact that a journey had been started.
	/// </summary>
	private void TrackJourneyStarted()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count", InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfJourneysStarted.ToString() }
		};
		
		FlurryWrapper.LogEvent("Journey Start", structure);
	}
	
	/// <summary>
	/// Tracks the fact that the user went to the next journey system.
	/// </summary>
	private void TrackJourneySystem()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfJourneysStarted.ToString() },
			{ "Step",	(JourneyManager.currentSystemNumber+1).ToString() }
		};
		
		FlurryWrapper.LogEvent("Journey Step", structure);
	}
	
	/// <summary>
	/// Tracks the fact that a journey had been completed.
	/// </summary>
	private void TrackJourneyCompleted()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count", InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfJourneysCompleted.ToString() }
		};
		
		FlurryWrapper.LogEvent("Journey Complete", structure);
	}
	
	/// <summary>
	/// Tracks the fact that a user had visited the result screen for a journey.
	/// </summary>
	private void TrackJourneyResultScreenVisited()
	{
		FlurryWrapper.LogEvent("Mission result screen visit");
	}
	#endregion
}
