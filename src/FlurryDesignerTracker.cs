using UnityEngine;
using System.Collections.Generic;

using SLinq;

/// <summary>
/// Tracks the usage of the System Designer for Flurry data.
/// </summary>
public class FlurryDesignerTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to System Designer events once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		lastCreatedBody = null;
		// Seed the current selection so that the first selection change doesn't report the body
		// that was already selected as edited.
		lastSelectedBody = SolarSystemBuilderSelection.selectedBody;
		// Seed the current mode so that enabling the tracker while already in the customizer
		// doesn't log an open event.
		lastGameMode = Hub.Navigation.GameMode;

		GameEvents.Subscribe<AddBodyEvent>(OnBodyAdded);
		SolarSystemBuilderSelection.BodySelectionChanged += OnBodySelected;
		Hub.Navigation.onGameModeChanged += OnGameModeChanged;
	}
	
	/// <summary>
	/// Unsubscribe from System Designer events once the tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		lastCreatedBody = null;
		lastSelectedBody = null;

		GameEvents.Unsubscribe<AddBodyEvent>(OnBodyAdded);
		SolarSystemBuilderSelection.BodySelectionChanged -= OnBodySelected;
		Hub.Navigation.onGameModeChanged -= OnGameModeChanged;
	}
	#endregion

	#region Private Fields
	private SystemBodyData lastCreatedBody;
	private SystemBodyData lastSelectedBody;
	private NavigationHub.Mode lastGameMode;
	#endregion

	#region Private Methods
	/// <summary>
	/// Called when a new body is added via the designer.
	/// </summary>
	/// <param name="evt">The System Designer event that contains the new body data.</param>
	private void OnBodyAdded(AddBodyEvent evt)
	{
		// Only the most recently added body is remembered, so an earlier new body that wasn't
		// selected next is reported as an existing one.
		lastCreatedBody = evt.Body;
	}
	
	/// <summary>
	/// Called when the user selects a body in the System Designer.
	/// </summary>
	/// <param name="body">The newly selected body.</param>
	private void OnBodySelected(SystemBodyData body)
	{
		// Reselecting the same body, or selection changes outside the customizer, are ignored and
		// leave the remembered selection unchanged.
		if (body == lastSelectedBody || Hub.Navigation.GameMode != NavigationHub.Mode.CUSTOMIZER)
		{
			return;
		}
		
		// An edit is reported for the body being left, not the one just selected. The final body
		// is never reported until another selection happens.
		if (lastSelectedBody != null)
		{
			if (lastSelectedBody == lastCreatedBody)
			{
				// Clear the marker so that later edits of the same body count as edits of an
				// existing body.
				lastCreatedBody = null;
				TrackEditedNewBody(lastSelectedBody);
			}
			else
			{
				TrackEditedExistingBody(lastSelectedBody);
			}
		}

		lastSelectedBody = body;
	}
	
	/// <summary>
	/// Called when the game mode is changed altering our view of the designer.
	/// </summary>
	/// <param name="gameMode">The new game mode.</param>
	private void OnGameModeChanged(NavigationHub.Mode gameMode)
	{
		if (gameMode == lastGameMode)
		{
			return;
		}
		
		// The open and exit checks are independent. Changing from the customizer to another mode
		// sends only the exit event, because the new mode differs.
		if (gameMode == NavigationHub.Mode.CUSTOMIZER)
		{
			TrackOpenDesigner();
		}
		
		if (lastGameMode == NavigationHub.Mode.CUSTOMIZER)
		{
			TrackExitDesigner();
		}
		
		lastGameMode = gameMode;
	}

	/// <summary>
	/// Tracks the fact that the user edited a body that was just created.
	/// </summary>
	/// <param name="body">The edited body.</param>
	private void TrackEditedNewBody(SystemBodyData body)
	{
		// A body with no parent ring counts as a ring of one.
		int numPlanets = body.parentRing == null ? 1 : body.parentRing.BodyCount;
		var structure = new Dictionary<string, string>
		{
			{ "Type",               FlurryTrackingUtils.GetBodyType(body.metaInfo) },
			{ "Variation",          FlurryTrackingUtils.GetBodyVariation(body.metaInfo) },
			{ "Ring Popuplation",   numPlanets.ToString() }
		};
		
		FlurryWrapper.LogEvent("Create New Object", structure);
	}
	
	/// <summary>
	/// Tracks the fact that the user edited a body that was already created.
	/// </summary>
	/// <param name="body">The edited body.</param>
	private void TrackEditedExistingBody(SystemBodyData body)
	{
		int numPlanets = body.parentRing == null ? 1 : body.parentRing.BodyCount;
		var structure = new Dictionary<string, string>
		{
			{ "Type",               FlurryTrackingUtils.GetBodyType(body.metaInfo) },
			{ "Variation",          FlurryTrackingUtils.GetBodyVariation(body.metaInfo) },
			{ "Ring Popuplation",   numPlanets.ToString() }
		};
		
		FlurryWrapper.LogEvent("Create Edit Object", structure);
	}
	
	/// <summary>
	/// Tracks the fact that the user opened the designer.
	/// </summary>
	private void TrackOpenDesigner()
	{
		GameData gameData = InterstellarProfileManager.CurrentSaveGame.GameData;
		var structure = new Dictionary<string, string>
		{
			{ "Session",    gameData.Stats.SessionCount.ToString() },
			{ "Count",      gameData.Stats.CustomizedCount.ToString() },
			{ "Research",   gameData.Resources.ResearchPoints.ToString() }
		};

		FlurryWrapper.LogEvent("Start Create", structure);
	}

	/// <summary>
	/// Tracks the fact that the user exited the designer.
	/// </summary>
	private void TrackExitDesigner()
	{
		// The count is re-enumerated for each query below; designed planets are the planets that
		// are neither asteroids nor comets.
		var planets    = InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem.GetAllBodies().Where((b) => b.metaInfo.type == SystemBodyLibrary.Type.Planet);
		var asteroids  = planets.Where((p) => p.metaInfo.archType == SystemBodyLibrary.ArchType.Asteroid).Count();
		var comets     = planets.Where((p) => p.metaInfo.archType == SystemBodyLibrary.ArchType.Comet).Count();
		var designed   = planets.Count() - asteroids - comets;

		var structure = new Dictionary<string, string>
		{
			{ "Planets",    designed.ToString() },
			{ "Asteroids",  asteroids.ToString() },
			{ "Comets",     comets.ToString() }
		};
		
		FlurryWrapper.LogEvent("Create Done", structure);
	}
	#endregion
}
