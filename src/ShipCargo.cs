/*
 * Holds the ship's solar and fuel stores and routes gathered resources to them. The collector's
 * ResourceGathered event calls OnResourceGathered, which broadcasts a ResourcesCollectedEvent.
 * Solar and Fuel then go into their CargoInfo, and every other type is added to the save game's
 * resources. Capacities come from upgrade values. Awake builds the dictionary, so OnEnable, the
 * accessors and GetCargoInfo all rely on Awake having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipCargo : MonoBehaviour {
	/// <summary>
	/// Solar starts half full: an energy cap of 10 gives 5 at start, while fuel starts at its full
	/// cap.
	/// </summary>
	private const float START_SOLAR_FRAC = 0.5f;
	private const float START_FUEL_FRAC = 1;

	[SerializeField]
	ResourceCollector collector;

	private Dictionary<ResourceType, CargoInfo> cargo;

	public CargoInfo Solar { get { return cargo[ResourceType.Solar]; } }
	public CargoInfo Fuel { get { return cargo[ResourceType.Fuel]; } }

	public CargoInfo GetCargoInfo(ResourceType resourceType) {
		return cargo[resourceType];
	}

	protected void Awake() {
		if(collector != null)
			collector.ResourceGathered += OnResourceGathered;

		var energy = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Energy);
		var fuel = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Fuel);

		cargo = new Dictionary<ResourceType, CargoInfo>() {
			{ ResourceType.Solar, new CargoInfo(ResourceType.Solar, energy * START_SOLAR_FRAC, energy) },
			{ ResourceType.Fuel, new CargoInfo(ResourceType.Fuel, fuel * START_FUEL_FRAC, fuel) }
		};
	}

	protected void OnEnable() {
		// Only the caps are refreshed here; the stored amounts keep their values.
		cargo[ResourceType.Solar].Cap = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Energy);
		cargo[ResourceType.Fuel].Cap = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Fuel);
	}

	/// <summary>
	/// Unsubscribing stops the collector from calling into this component after it is destroyed.
	/// </summary>
	protected void OnDestroy() {
		if(collector != null)
			collector.ResourceGathered -= OnResourceGathered;
	}

	protected void Update() {
	}

	private void OnResourceGathered(ResourceType resourceType, float amount) {
		GameEvents.Invoke(new ResourcesCollectedEvent(resourceType, amount));
		switch(resourceType) {
			case ResourceType.Solar: 
			case ResourceType.Fuel:
				cargo[resourceType].Deposit(amount); 
				break;
			default:
				// The amount is floored to a whole number, so 2.9 adds 2.
				InterstellarProfileManager.CurrentSaveGame.GameData.Resources.AddResource(resourceType, Mathf.FloorToInt(amount));
				break;
		}
	}
}
