/// <summary>
/// Each ship spawn subscribes to that ship's harvesting start, and each harvest start adds one
/// whatever the resource type.
/// </summary>
public class SolarRechargeTracker : BaseTracker {

	public override void StartTracking() {
		Hub.Ship.Spawner.onShipSpawned += ShipSpawned;
	}

	void ShipSpawned() {
		Hub.Ship.Instance.shipResourceCollector.HarvestingStarted += Recharging;
	}

	void Recharging(ResourceType type) {
		AddValue(1);
	}
}
