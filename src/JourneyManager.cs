using System;
using System.Collections;
using GUINodes;

/// <summary>
/// The journey in progress and the stop the player is at. While journey data is tracked, it sums
/// the flight time and the research points picked up; a finished stop counts in the journey's
/// progress and leads back to the journey overview, and finishing the last one completes the
/// journey.
/// </summary>
public static class JourneyManager
{
	public static event Action JourneyStarted = delegate { };
	public static event Action JourneyCompleted = delegate { };

	public static JourneyData currentJourney { get; private set; }

	/// <summary>
	/// Index of the current stop; -1 until the overview selects the first one.
	/// </summary>
	public static int currentSystemNumber { get; private set; }

	public static JourneyData.JourneyEntry? currentJourneyEntry
	{
		get { return currentJourney == null ? null : currentJourney.GetEntry(currentSystemNumber); }
	}

	public static bool JourneyInProgress { get; private set; }
	public static TimeSpan LocalTime { get; private set; }
	public static TimeSpan EarthTime { get; private set; }
	public static int ResearchPoints { get; private set; }

	/// <summary>
	/// Counts the tracking runs, so a run from before a restart or a cancel stops itself.
	/// </summary>
	private static int trackingRun;

	/// <summary>
	/// Starts the journey from its first stop; the overview opens once the stops' systems are
	/// loaded, so it can name them.
	/// </summary>
	public static void BeginJourney(JourneyData journey)
	{
		CancelJourney();
		currentJourney = journey;
		currentSystemNumber = -1;
		journey.Progress = 0;
		Hub.Game.GameManager.GameFinished += StopFinished;
		Hub.Game.BlackholeGameManager.BlackholeMinigameFinished += StopFinished;
		StartTrackingJourneyData();
		JourneyStarted();
		Hub.SolarSystem.PreloadSolarSystems(journey.SystemIds, error => SendMainEvent(new MainJourneyOverviewConditionEvent()));
	}

	/// <summary>
	/// Selects the first stop not yet finished, so the overview shown again before a stop keeps it.
	/// </summary>
	public static void SelectNext()
	{
		if (currentJourney != null)
		{
			currentSystemNumber = currentJourney.Progress;
		}
	}

	/// <summary>
	/// Starts the times and points from zero.
	/// </summary>
	public static void StartTrackingJourneyData()
	{
		LocalTime = TimeSpan.Zero;
		EarthTime = TimeSpan.Zero;
		ResearchPoints = 0;
		JourneyInProgress = true;
		GameEvents.Unsubscribe<ResourcesCollectedEvent>(ResourcesCollected);
		GameEvents.Subscribe<ResourcesCollectedEvent>(ResourcesCollected);
		Coroutines.Run(TrackTime(++trackingRun));
	}

	public static void CancelJourney()
	{
		if (currentJourney != null)
		{
			Hub.Game.GameManager.GameFinished -= StopFinished;
			Hub.Game.BlackholeGameManager.BlackholeMinigameFinished -= StopFinished;
			currentJourney = null;
		}
		StopTracking();
	}

	private static void StopTracking()
	{
		JourneyInProgress = false;
		trackingRun++;
		GameEvents.Unsubscribe<ResourcesCollectedEvent>(ResourcesCollected);
	}

	private static void StopFinished()
	{
		currentJourney.Progress++;
		if (currentSystemNumber < currentJourney.NumberOfSystems - 1)
		{
			SendMainEvent(new MainJourneyOverviewConditionEvent());
			return;
		}
		// The reward is paid into the profile and shown with the points picked up on the way.
		InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints += currentJourney.Reward;
		ResearchPoints += currentJourney.Reward;
		CancelJourney();
		JourneyCompleted();
		SendMainEvent(new MainJourneyResultConditionEvent());
	}

	private static void ResourcesCollected(ResourcesCollectedEvent evt)
	{
		if (evt.resourceType == ResourceType.ResearchPoints)
		{
			ResearchPoints += (int)evt.amount;
		}
	}

	/// <summary>
	/// Adds what the flight timer counts each frame; the timer restarts from zero in each system,
	/// so a drop counts from zero.
	/// </summary>
	private static IEnumerator TrackTime(int run)
	{
		MissionTimeTracker timer = Hierarchy.GetComponentWithTag<MissionTimeTracker>("FlightTimeTracker");
		TimeSpan lastLocal = timer.LocalTime;
		TimeSpan lastEarth = timer.EarthTime;
		while (true)
		{
			yield return null;
			if (run != trackingRun)
			{
				yield break;
			}
			LocalTime += timer.LocalTime < lastLocal ? timer.LocalTime : timer.LocalTime - lastLocal;
			EarthTime += timer.EarthTime < lastEarth ? timer.EarthTime : timer.EarthTime - lastEarth;
			lastLocal = timer.LocalTime;
			lastEarth = timer.EarthTime;
		}
	}

	private static void SendMainEvent(GUIEvent evt)
	{
		UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent(GUINodesMachineType.MAIN, evt);
	}
}
