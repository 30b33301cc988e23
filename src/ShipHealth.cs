/*
 * Tracks hull health against a cap taken from the armor upgrade. A hit that leaves the ship alive
 * raises ShipTakeDamage. When health reaches zero, the ship spawns the explosion, raises
 * ShipDestroyed, resets the saved distance travelled and destroys its own GameObject.
 */
using UnityEngine;
using Swizzle;

/// <summary>
/// Take damage and die.
/// </summary>
public class ShipHealth : MonoBehaviour {
	[SerializeField]
	GameObject explosion;

	private float health;
	private float healthCap;

	public event System.Action ShipDestroyed = delegate { };
	public event System.Action ShipTakeDamage = delegate { };

	public bool lowHealth { get; private set; }
	public float HealthCap { get { return healthCap; } }
	public float Progress { get { return health / healthCap; } }

	protected void Awake() {
		healthCap = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Armor);
		health = healthCap;
	}

	protected void OnEnable() {
		// Only the cap is refreshed here; current health keeps its value.
		healthCap = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Armor);
	}

	public void TakeDamage(Vector2 position, float damage) {
		// Hits after death are ignored, so destruction happens only once.
		if(health <= 0) return;
		health -= damage;
		// The flag is set at a quarter of the cap or below, for example 25 of 100, and nothing
		// here clears it.
		if(health <= healthCap / 4) lowHealth = true;
		if(health <= 0) {
			DestroyShip(position);
		} else {
			ShipTakeDamage();
		}
	}

	private void DestroyShip(Vector2 collisionPosition) {
		Instantiate(explosion, collisionPosition.x0y(), Quaternion.identity);
		ShipDestroyed();
		InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled = 0;
		Destroy(gameObject);
	}
}
