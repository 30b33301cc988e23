using UnityEngine;

/// <summary>
/// Base of the in-flight UI elements about the ship: its graphics show only while a ship is spawned,
/// and subclasses read the ship from shipHandle once OnShipSpawned has run.
/// </summary>
public class ShipUI : MonoBehaviour {

	[SerializeField]
	protected GameObject graphicsGameObject;

	protected ShipHandle shipHandle;

	protected bool ShipSpawned { get { return shipHandle != null; } }

	protected virtual void Awake() {
		graphicsGameObject.SetActive(false);
	}

	/// <summary>
	/// Subscribes in Start, once the whole scene is there; a ship spawned before that is taken up at once.
	/// </summary>
	protected void Start() {
		Hub.Ship.Spawner.onShipSpawned += OnShipSpawned;
		Hub.Ship.Spawner.onShipDestroyed += OnShipDestroyed;
		if (Hub.Ship.Instance != null) {
			OnShipSpawned();
		}
	}

	protected void OnDestroy() {
		if (Hub.Ship.Spawner != null) {
			Hub.Ship.Spawner.onShipSpawned -= OnShipSpawned;
			Hub.Ship.Spawner.onShipDestroyed -= OnShipDestroyed;
		}
	}

	protected virtual void OnShipSpawned() {
		shipHandle = Hub.Ship.Instance;
		graphicsGameObject.SetActive(true);
	}

	private void OnShipDestroyed() {
		shipHandle = null;
		graphicsGameObject.SetActive(false);
	}
}
