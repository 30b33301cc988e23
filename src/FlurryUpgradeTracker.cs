using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks usage of the ship upgrading for Flurry data.
/// </summary>
public class FlurryUpgradeTracker : MonoBehaviour
{
	#region Protected Methods
	/// <summary>
	/// Subscribe to events to track ship upgrading once the tracker is enabled.
	/// </summary>
	protected void OnEnable()
	{
		Hub.Ship.Upgrades.OnUpgradeChange += OnUpgradeBought;
	}
	
	/// <summary>
	/// Unsubscribe from events to track ship upgrading when the tracker gets disabled/destroyed.
	/// </summary>
	protected void OnDisable()
	{
		Hub.Ship.Upgrades.OnUpgradeChange -= OnUpgradeBought;
	}
	#endregion
	
	#region Private Methods
	/// <summary>
	/// Called when the user had bought any upgrade.
	/// </summary>
	/// <param name="type">The type of upgrade that had been bought.</param>
	private void OnUpgradeBought(ShipUpgradeType type)
	{
		// The upgrade data is read when the change event fires.
		var data = Hub.Ship.Upgrades.GetUpgradeData(type);
		var structure = new Dictionary<string, string>
		{
			{ "Edit",       string.Format("{0} Upgrade - Level {1}", data.Type, data.Level+1) },
			{ "Currency",   InterstellarProfileManager.CurrentSaveGame.GameData.Resources.ResearchPoints.ToString() }
		};
		
		FlurryWrapper.LogEvent("Ship", structure);
	}
	#endregion
}
