/*
 * Mirrors gameplay into the current save's profile. Each frame it copies the flight tracker's
 * running distance and adds elapsed play time, and static events bump counters for customizer
 * visits, explorations, journeys, blackhole runs and orbits. Subscriptions are made in OnEnable
 * and removed in matching pairs in OnDisable, so a disabled tracker counts nothing. The orbit
 * tracker is created and started once, in Awake.
 */
using UnityEngine;

public class ProfileProgressTracker : MonoBehaviour 
{
    private FlightDistanceTracker distanceTracker;
    private OrbitCountTracker orbitTracker;

    protected void Awake()
    {
        // Update and OnNewProfileLoaded both read and write this tracker's Distance, so it must be
        // in place before either of them runs.
        distanceTracker = gameObject.RequireComponent<FlightDistanceTracker>();
        orbitTracker = new OrbitCountTracker();
        orbitTracker.onOrbitAttempted += OnOrbitAttempt;
        orbitTracker.StartTracking();
    }
    
    protected void OnEnable()
    {
        InterstellarProfileManager.onUserProfileChanged += OnNewProfileLoaded;
        
        Hub.Navigation.onGameModeChanged += OnGameModeChanged;
        
        ExploreManager.ExploreStarted += OnExploreStarted;
        // Exploration completion is counted from the game manager's GameFinished event, not from
        // an ExploreManager event.
        Hub.Game.GameManager.GameFinished += OnExploreFinished;

        JourneyManager.JourneyStarted += OnJourneyStarted;
        JourneyManager.JourneyCompleted += OnJourneyCompleted;

        Hub.Game.BlackholeGameManager.BlackholeMinigameStarted += OnBlackholeStarted;
        Hub.Game.BlackholeGameManager.BlackholeMinigameFinished += OnBlackholeCompleted;
        Hub.Game.BlackholeGameManager.BlackholeMinigameFailed += OnBlackholeFailed;
    }

    protected void OnDisable()
    {
        InterstellarProfileManager.onUserProfileChanged -= OnNewProfileLoaded;
        
        Hub.Navigation.onGameModeChanged -= OnGameModeChanged;
        
        ExploreManager.ExploreStarted -= OnExploreStarted;
        Hub.Game.GameManager.GameFinished -= OnExploreFinished;
        
        JourneyManager.JourneyStarted -= OnJourneyStarted;
        JourneyManager.JourneyCompleted -= OnJourneyCompleted;

        Hub.Game.BlackholeGameManager.BlackholeMinigameStarted -= OnBlackholeStarted;
        Hub.Game.BlackholeGameManager.BlackholeMinigameFinished -= OnBlackholeCompleted;
        Hub.Game.BlackholeGameManager.BlackholeMinigameFailed -= OnBlackholeFailed;
    }

    protected void Update()
    {
        InterstellarProfile profile = InterstellarProfileManager.CurrentSaveGame.Profile;
        // Distance is overwritten, not added to, so the profile holds the tracker's running total.
        profile.GameData.DistanceTravelled = distanceTracker.Distance;
        profile.GameData.Stats.TotalPlayTime += Time.deltaTime;
    }
    
    private void OnNewProfileLoaded(InterstellarProfile profile)
    {
        profile.GameData.Stats.SessionCount++;
        // Seeding the tracker from the loaded profile stops the next Update from writing the
        // previous profile's distance into this one.
        distanceTracker.Distance = profile.GameData.DistanceTravelled;
    }

    private void OnGameModeChanged(NavigationHub.Mode gameMode)
    {
        if (gameMode == NavigationHub.Mode.CUSTOMIZER)
        {
            // Only a change into CUSTOMIZER counts; every other mode is ignored.
            InterstellarProfileManager.CurrentSaveGame.GameData.Stats.CustomizedCount++;
        }
    }
    
    private void OnExploreStarted()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsStarted++;
    }

    private void OnExploreFinished()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfSystemsCompleted++;
    }

    private void OnJourneyStarted()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfJourneysStarted++;
    }

    private void OnJourneyCompleted()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfJourneysCompleted++;

    }

    private void OnBlackholeStarted()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesStarted++;
    }

    private void OnBlackholeCompleted()
    {
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesCompleted++;
    }
    
    private void OnBlackholeFailed()
    {
        // A failed blackhole run counts as a death, separate from the started and completed
        // counts.
        InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesDeaths++;
    }

    private void OnOrbitAttempt(OrbitCountTracker.OrbitResult result)
    {
        // Only Perfect and Sloppy results count as orbits; any other result is ignored.
        if(result == OrbitCountTracker.OrbitResult.Perfect || result == OrbitCountTracker.OrbitResult.Sloppy)
        {
            InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfOrbits++;
        }
    }
}
