using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Tracks usage of various data items that aren't covered by more specific tracking components for Flurry data.
/// </summary>
public class FlurryStatTracker : MonoBehaviour
{
	#region Protected Constants
	/// <summary>
	/// Distance events are sent every 10000 units travelled.
	/// </summary>
	protected const float DISTANCE_THRESHOLD = 10000;
	#endregion

	#region Protected Properties
	/// <summary>
	/// The next threshold is always lastThreshold plus one step; setting it stores the value one
	/// step lower, so it reads back unchanged.
	/// </summary>
	protected float NextThreshold
	{
		get
		{
			return lastThreshold + DISTANCE_THRESHOLD;
		}

		set
		{
			// Starting at 0, the first event is at 10000; after it fires, the setter stores 10000,
			// making the next threshold 20000.
			lastThreshold = value - DISTANCE_THRESHOLD;
		}
	}
	#endregion

	#region Private Fields
	private InterstellarProfile currentProfile;
	private float lastThreshold;
	#endregion

	#region Protected Methods
	/// <summary>
	/// Subscribe to various events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		Hub.Game.onTutorialPartCompleted		+= OnTutorialCompleted;
		GameEvents.Subscribe<PatchUnlockedEvent>(OnPatchUnlocked);
		InterstellarProfileManager.onUserProfileChanged	+= OnUserProfileChanged;
		// Enabled again, the tracker follows the profile that is current now.
		if (currentProfile != null)
		{
			OnUserProfileChanged(InterstellarProfileManager.CurrentSaveGame.Profile);
		}
	}
	
	/// <summary>
	/// Unsubscribe from all events when the tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		Hub.Game.onTutorialPartCompleted		-= OnTutorialCompleted;
		GameEvents.Unsubscribe<PatchUnlockedEvent>(OnPatchUnlocked);
		InterstellarProfileManager.onUserProfileChanged	-= OnUserProfileChanged;
		if (currentProfile != null)
		{
			currentProfile.GameData.Resources.onResourceAmountChanged -= OnResourcesChanged;
		}
	}
	
	/// <summary>
	/// Called each time a Unity frame update occurs.
	/// </summary>
	protected void Update()
	{
		MonitorDistance();
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Monitors travelled distance.
	/// </summary>
	private void MonitorDistance()
	{
		float currentDistance = InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled;
		// At most one threshold is reported per frame, so a large jump in distance catches up over
		// several frames.
		if (currentDistance > NextThreshold)
		{
			// The crossed threshold is reported, not the exact distance; e.g. at 10350 the event
			// says 10000.
			TrackDistance(NextThreshold);
			NextThreshold += DISTANCE_THRESHOLD;
		}
	}
	
	/// <summary>
	/// Called when the user has completed some part of the tutorial.
	/// </summary>
	/// <param name="part">The tutorial part that was completed.</param>
	private void OnTutorialCompleted(string part)
	{
		TrackTutorialCompleted(part);
	}
	
	/// <summary>
	/// Called when a ship patch had been unlocked.
	/// </summary>
	/// <param name="evt">The event that contains more info about the unlocked patch.</param>
	private void OnPatchUnlocked(PatchUnlockedEvent evt)
	{
		string patchId = string.Format("Patch {0}", evt.PatchId);
		TrackPatchUnlocked(patchId);
	}
	
	/// <summary>
	/// Called when the user profile had been changed.
	/// </summary>
	/// <param name="profile">The new profile.</param>
	private void OnUserProfileChanged(InterstellarProfile profile)
	{
		// Move the resource subscription from the old profile to the new one, so that only the
		// active profile's research points are tracked.
		if (currentProfile != null)
		{
			currentProfile.GameData.Resources.onResourceAmountChanged -= OnResourcesChanged;
		}
		
		currentProfile = profile;
		
		// A null profile leaves the tracker with no resource subscription.
		if (currentProfile != null)
		{
			currentProfile.GameData.Resources.onResourceAmountChanged += OnResourcesChanged;
			// Thresholds go on from the new profile's distance.
			lastThreshold = Mathf.Floor(currentProfile.GameData.DistanceTravelled / DISTANCE_THRESHOLD) * DISTANCE_THRESHOLD;
		}
	}
	
	/// <summary>
	/// Invoked when the amount of resources changed.
	/// </summary>
	/// <param name="type">The type of resource that changed.</param>
	/// <param name="amount">The new amount of this resource.</param>
	private void OnResourcesChanged(ResourceType type, int amount)
	{
		if (type == ResourceType.ResearchPoints)
		{
			TrackResearchPoints();
		}
	}
	
	/// <summary>
	/// Tracks the completion of some part of the tutorial.
	/// </summary>
	/// <param name="part">The name of the part.</param>
	private void TrackTutorialCompleted(string part)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Step",   part },
			{ "Time",   FlurryTrackingUtils.FormatTime(InterstellarProfileManager.CurrentSaveGame.GameData.Stats.TotalPlayTime) }
		};
		
		FlurryWrapper.LogEvent("Tutorial Complete", structure);
	}
	
	/// <summary>
	/// Tracks the travelled distance.
	/// </summary>
	/// <param name="distance">The distance to track.</param>
	private void TrackDistance(float distance)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",      FlurryTrackingUtils.FormatDistance(distance) },
			{ "Time",       FlurryTrackingUtils.FormatTime(InterstellarProfileManager.CurrentSaveGame.GameData.Stats.TotalPlayTime) },
			{ "Session",    InterstellarProfileManager.CurrentSaveGame.GameData.Stats.SessionCount.ToString() },
			{ "Research",   Hub.Resources.Experience.ToString() }
		};
		
		FlurryWrapper.LogEvent("Stat Distance", structure);
	}
	
	/// <summary>
	/// Tracks the amount of research points.
	/// </summary>
	private void TrackResearchPoints()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",      InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints.ToString() },
			{ "Time",       FlurryTrackingUtils.FormatTime(InterstellarProfileManager.CurrentSaveGame.GameData.Stats.TotalPlayTime) },
			{ "Session",    InterstellarProfileManager.CurrentSaveGame.GameData.Stats.SessionCount.ToString() },
			{ "Distance",   FlurryTrackingUtils.FormatDistance(InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled)}
		};
		
		FlurryWrapper.LogEvent("Stat Research Points", structure);
	}
	
	/// <summary>
	/// Tracks the number of unlocked patches.
	/// </summary>
	/// <param name="patchId">The id of the unlocked patch.</param>
	private void TrackPatchUnlocked(string patchId)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Patch",    patchId },
			{ "Time",     FlurryTrackingUtils.FormatTime(InterstellarProfileManager.CurrentSaveGame.GameData.Stats.TotalPlayTime) },
			{ "Session",  InterstellarProfileManager.CurrentSaveGame.GameData.Stats.SessionCount.ToString() },
			{ "Distance", FlurryTrackingUtils.FormatDistance(InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled) }
		};
		
		FlurryWrapper.LogEvent("Stat Patch", structure);
	}
	#endregion
}
