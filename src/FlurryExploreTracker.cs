using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// Tracks the usage of the Explore mode for Flurry data.
/// </summary>
public class FlurryExploreTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to explore events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		ExploreManager.ExploreStarted		+= OnExploreStarted;
		Hub.Game.GameManager.ShipSpawned	+= OnShipSpawned;

		GameEvents.Subscribe<GUINodes.StatePauseWait.PauseEvent>(OnGamePause);
	}
	
	/// <summary>
	/// Unsubscribe to explore events when tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		// Closes any session still active, so the orbit-tracker handler is removed before the
		// tracker goes away.
		OnExploreStopped();
		
		ExploreManager.ExploreStarted		-= OnExploreStarted;
		Hub.Game.GameManager.ShipSpawned	-= OnShipSpawned;

		GameEvents.Unsubscribe<GUINodes.StatePauseWait.PauseEvent>(OnGamePause);
	}

	/// <summary>
	/// A ship still flying lets go of the tracker's handlers when the tracker is destroyed.
	/// </summary>
	protected void OnDestroy()
	{
		if (shipCargo != null)
		{
			shipCollision.onCollision	-= OnShipCollided;
			shipCargo.Fuel.onDepleted	-= OnResourceDepleted;
			shipCargo.Solar.onDepleted	-= OnResourceDepleted;
		}
	}
	#endregion

	#region Private Fields
	private OrbitCountTracker	orbitTracker;
	private int					systemsPlayedThisSession;
	private bool				isExploring;
	private Timer				exploreTimer;
	private CollisionInfo		lastCollision;
	private ShipCollision		shipCollision;
	private ShipCargo			shipCargo;
	#endregion

	#region Private Methods
	/// <summary>
	/// Called when the user started an explore session.
	/// Set up tracking vars.
	/// </summary>
	private void OnExploreStarted()
	{
		// A second start during an active session ends that session first.
		OnExploreStopped();
		isExploring = true;
		systemsPlayedThisSession++;

		// The timer is replaced on every new session, so the out-of-power times are measured from
		// the latest start.
		exploreTimer  = new Timer(true);
		orbitTracker  = new OrbitCountTracker();
		orbitTracker.onOrbitAttempted += TrackOrbitAttempt;
		orbitTracker.StartTracking();
	}
	
	/// <summary>
	/// Called when an explore session has ended. Disable tracking vars.
	/// </summary>
	private void OnExploreStopped()
	{
		if (!isExploring) return;

		// Detach before dropping the reference so that the old tracker can't report orbits for a
		// finished session.
		orbitTracker.onOrbitAttempted -= TrackOrbitAttempt;
		orbitTracker = null;
		isExploring = false;
	}

	private void OnGamePause(GUINodes.StatePauseWait.PauseEvent evt)
	{
		// Only pausing during exploration is reported, not resuming.
		if (!isExploring || !evt.paused) return;
		TrackGamePause();
	}

	/// <summary>
	/// Called when the player's ship spawns in the galaxy.
	/// </summary>
	private void OnShipSpawned()
	{
		var shipObject = Hub.Ship.Instance.shipObject;
		// Each spawn makes a new ship, whose handlers go with it; the ship kept here lets go of
		// them if the tracker goes first.
		shipCollision = shipObject.GetComponentInChildren<ShipCollision>();
		shipCargo = Hub.Ship.Instance.shipCargo;
		shipCollision.onCollision += OnShipCollided;
		shipCargo.Fuel.onDepleted		+= OnResourceDepleted;
		shipCargo.Solar.onDepleted	+= OnResourceDepleted;
	}

	private void OnShipCollided(CollisionInfo info)
	{
		lastCollision = info;
	}

	private void OnShipDestroyed()
	{
		// Uses the collision recorded most recently by OnShipCollided.
		TrackCrash(lastCollision.body);
	}

	private void OnResourceDepleted(CargoInfo resource)
	{
		if (resource.Type == ResourceType.Fuel)
		{
			TrackOutOfFuel();
		}
		else if (resource.Type == ResourceType.Solar)
		{
			TrackOutOfSolarEnergy();
		}
		
		// Every depletion sends the generic out-of-power event, after the resource-specific event
		// when the type is fuel or solar.
		TrackOutOfPower(resource.Type);
	}

	/// <summary>
	/// Tracks the status of an orbit attempt.
	/// </summary>
	/// <param name="result">The result of the orbit attempt.</param>
	private void TrackOrbitAttempt(OrbitCountTracker.OrbitResult result)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfOrbits.ToString() },
			{ "Type",	result.ToString() }
		};
		FlurryWrapper.LogEvent("Explore Orbit", structure);
	}

	private void TrackCrash(SystemBody body)
	{
		TrackingData userStats = InterstellarProfileManager.CurrentSaveGame.GameData.Stats;
		var structure = new Dictionary<string, string>
		{
			{ "Count",			userStats.NumberOfCrashes.ToString() },
			{ "System Count",	userStats.NumberOfSystemsCompleted.ToString() },
			{ "Type",			FlurryTrackingUtils.GetBodyType(body.data.metaInfo) }
		};
		
		FlurryWrapper.LogEvent("Explore Crash", structure);
	}

	private void TrackOutOfPower(ResourceType type)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Type",			type.ToString() },
			{ "System Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsCompleted.ToString() },
			{ "Time",			FlurryTrackingUtils.FormatTime(exploreTimer.time) }
		};
		
		FlurryWrapper.LogEvent("Explore Out of Power", structure);
	}

	private void TrackOutOfFuel()
	{
		var structure = new Dictionary<string, string>
		{
			{ "System Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsCompleted.ToString() },
			{ "Time",			FlurryTrackingUtils.FormatTime(exploreTimer.time) }
		};
		
		FlurryWrapper.LogEvent("Explore Out of Fuel", structure);
	}

	private void TrackOutOfSolarEnergy()
	{
		var structure = new Dictionary<string, string>
		{
			{ "System Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsCompleted.ToString() },
			{ "Time",			FlurryTrackingUtils.FormatTime(exploreTimer.time) }
		};
		
		FlurryWrapper.LogEvent("Explore Out of Solar Power", structure);
	}
	
	private void TrackGamePause()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",			systemsPlayedThisSession.ToString() },
			{ "System Count",	InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsCompleted.ToString() }
		};
		
		FlurryWrapper.LogEvent("Explore Pause", structure);
	}
	#endregion
}
