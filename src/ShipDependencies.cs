using UnityEngine;

/// <summary>
/// Ship dependency mediator.
/// </summary>
/// <seealso cref="UnityEngine.MonoBehaviour"/>
public class ShipDependencies : MonoBehaviour {
	/// <summary>
	/// Resolved on every access from the global hub, not stored.
	/// </summary>
	public SolarSystemHandle solarSystem { get { return Hub.SolarSystem.Instance; } }
}
