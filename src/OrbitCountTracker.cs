using System;
using UnityEngine;

/// <summary>
/// Counts the orbits the player's ship enters and grades each one by how near the middle of the
/// body's orbit band it was entered.
/// </summary>
public class OrbitCountTracker : BaseTracker {

	public enum OrbitResult { Perfect, Sloppy }

	public event Action<OrbitResult> onOrbitAttempted = delegate { };

	public override void StartTracking() {
		Hub.Ship.Spawner.onShipSpawned += ShipSpawned;
	}

	void ShipSpawned() {
		// Each spawn makes a new ship, so its orbit component needs its own handler.
		Hub.Ship.Instance.shipOrbitting.BodyOrbitted += Orbitted;
	}

	/// <summary>
	/// Perfect within the middle half of the band, e.g. band 0.1 to 1 radii: 0.325 to 0.775.
	/// </summary>
	void Orbitted(SystemBody body) {
		ShipOrbitting orbitting = Hub.Ship.Instance.shipOrbitting;
		ShipOrbitting.AutoOrbitSettings settings = orbitting.GetOrbitSettings(body);
		float offset = Mathf.Abs(orbitting.CurrentOrbitHeight / body.radius - settings.MiddleOrbitRadius);
		onOrbitAttempted(offset <= settings.OrbitWidth / 4f ? OrbitResult.Perfect : OrbitResult.Sloppy);
		AddValue(1);
	}
}
