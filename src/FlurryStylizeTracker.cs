using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks usage of the ship stylization for Flurry data.
/// </summary>
public class FlurryStylizeTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to events to track ship stylization usage once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		Hub.Ship.Style.OnStyleChange += OnStyleChanged;
	}
	
	/// <summary>
	/// Unsubscribe from events to track ship stylization usage when tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		Hub.Ship.Style.OnStyleChange -= OnStyleChanged;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Called when a style type has been changed.
	/// </summary>
	/// <param name="type">The type of style modified.</param>
	private void OnStyleChanged(ShipStyleType type)
	{
		var structure = new Dictionary<string, string>
		{
			{ "Edit",      type.ToString() },
			{ "Currency",  InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints.ToString() }
		};
		
		FlurryWrapper.LogEvent("Ship", structure);
	}
	#endregion
}
