using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks usage of the BlackHole minigame for Flurry data.
/// </summary>
public class FlurryBlackHoleTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to BlackHole events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		Hub.Game.BlackholeGameManager.BlackholeMinigameStarted    += OnBlackHoleStarted;
		Hub.Game.BlackholeGameManager.BlackholeMinigameFailed     += OnBlackHoleFailed;
		Hub.Game.BlackholeGameManager.BlackholeMinigameFinished   += OnBlackHoleComplete;
		Hub.Game.BlackholeGameManager.BlackholeMinigameCancelled  += OnBlackHoleCancelled;
	}
	
	/// <summary>
	/// Unsubscribe to BlackHole events when tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		// The fail count is cleared here as well as on start, so a run interrupted by disabling
		// never carries its fails into the next one.
		numFails = 0;

		Hub.Game.BlackholeGameManager.BlackholeMinigameStarted    -= OnBlackHoleStarted;
		Hub.Game.BlackholeGameManager.BlackholeMinigameFailed     -= OnBlackHoleFailed;
		Hub.Game.BlackholeGameManager.BlackholeMinigameFinished   -= OnBlackHoleComplete;
		Hub.Game.BlackholeGameManager.BlackholeMinigameCancelled  -= OnBlackHoleCancelled;
	}
	#endregion

	#region Private Fields
	private const float TRACK_DELAY = 0.01f;
	private int numFails;
	#endregion
	

	#region Private Methods
	/// <summary>
	/// Called when the user started the minigame.
	/// </summary>
	private void OnBlackHoleStarted()
	{
		// Fails are counted per minigame session, from start until completion or cancel, not over
		// the player's lifetime.
		numFails = 0;
		TrackBlackHoleStarted();
	}
	
	/// <summary>
	/// Called when the user failed a minigame run.
	/// </summary>
	private void OnBlackHoleFailed()
	{
		numFails++;
		TrackBlackHoleFailed();
	}
	
	/// <summary>
	/// Called when the user completed the minigame successfully.
	/// </summary>
	private void OnBlackHoleComplete()
	{
		// Two events are sent on completion: the generic end event with State "Complete", then the
		// success event with the fail count.
		TrackBlackHoleEnd(true);
		TrackBlackHoleComplete();
	}
	
	/// <summary>
	/// Called when the user canceled the minigame.
	/// </summary>
	private void OnBlackHoleCancelled()
	{
		// A cancel is reported through the end event with State "Fail", so cancelled runs and
		// failed runs share one State value there.
		TrackBlackHoleEnd(false);
		TrackBlackHoleCancelled();
	}
	
	/// <summary>
	/// Tracks the fact that the user started a BlackHole minigame.
	/// </summary>
	private void TrackBlackHoleStarted()
	{
		// The Count is read from the save-game stats, so it is whatever value those stats hold
		// when the start event fires.
		var structure = new Dictionary<string, string>
		{
			{ "Count",          InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesStarted.ToString() },
			{ "Difficulty",     Hub.Game.BlackholeGameManager.CurrentDifficulty.ToString() }
		};
		
		FlurryWrapper.LogEvent("Black Hole Start", structure);
	}

	/// <summary>
	/// Tracks the fact that the user ended the BlackHole minigame.
	/// </summary>
	/// <param name="success">Whether or not the minigame was successfully completed.</param>
	private void TrackBlackHoleEnd(bool success)
	{
		var structure = new Dictionary<string, string>
		{
			{ "State",          success  ? "Complete" : "Fail" },
			{ "Difficulty",     Hub.Game.BlackholeGameManager.CurrentDifficulty.ToString() }
		};
		
		// This event name is shared by successful and cancelled runs; the State key tells them
		// apart.
		FlurryWrapper.LogEvent("Black Hole Complete", structure);
	}
	
	/// <summary>
	/// Tracks the fact that the user completed the BlackHole minigame.
	/// </summary>
	private void TrackBlackHoleComplete()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",          InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesCompleted.ToString() },
			{ "Difficulty",     Hub.Game.BlackholeGameManager.CurrentDifficulty.ToString() },
			{ "Fails",          numFails.ToString() }
		};

		FlurryWrapper.LogEvent("Black Hole Success", structure);
	}
	
	/// <summary>
	/// Tracks the fact the user failed at a minigame run.
	/// </summary>
	private void TrackBlackHoleFailed()
	{
		var structure = new Dictionary<string, string>
		{
			{ "Count",      InterstellarProfileManager.CurrentSaveGame.GameData.Stats.NumberOfBlackholesDeaths.ToString() },
			{ "Difficulty", Hub.Game.BlackholeGameManager.CurrentDifficulty.ToString() }
		};
		
		FlurryWrapper.LogEvent("Black Hole Fail", structure);
	}
	
	/// <summary>
	/// Tracks the fact that the BlackHole minigame ended without completing, due to cancellation.
	/// </summary>
	private void TrackBlackHoleCancelled()
	{
		TrackingData userStats = InterstellarProfileManager.CurrentSaveGame.GameData.Stats;
		var structure = new Dictionary<string, string>
		{
			{ "Count",          (userStats.NumberOfBlackholesStarted - userStats.NumberOfBlackholesCompleted).ToString() },
			{ "Difficulty",     Hub.Game.BlackholeGameManager.CurrentDifficulty.ToString() },
			{ "Fails",          numFails.ToString() }
		};
		
		FlurryWrapper.LogEvent("Black Hole Surrender", structure);
	}
	#endregion
}
