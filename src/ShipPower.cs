/*
 * Reports the solar and fuel power held in the ship's cargo, and draws requested power from solar
 * first, then from fuel.
 */
using UnityEngine;

public class ShipPower : MonoBehaviour {
	
	[SerializeField] private ShipCargo cargo;

	/// <summary>
	/// A missing cap on a store makes capacity effectively unlimited, so the matching progress
	/// reads near 0.
	/// </summary>
	public float PowerCapacity { get { return cargo.Solar.Cap == null || cargo.Fuel.Cap == null ? float.MaxValue : cargo.Solar.Cap.Value + cargo.Fuel.Cap.Value; } }
	public float SolarCapacity { get { return cargo.Solar.Cap == null ? float.MaxValue : cargo.Solar.Cap.Value; } }
	public float FuelCapacity { get { return cargo.Fuel.Cap == null ? float.MaxValue : cargo.Fuel.Cap.Value; } }
	
	public float Power { get { return SolarPower + FuelPower; } }
	public float SolarPower { get { return cargo.Solar.Active ? cargo.Solar.Amount : 0; } }
	public float FuelPower { get { return cargo.Fuel.Active ? cargo.Fuel.Amount : 0; } }
	
	public float PowerProgress { get { return Mathf.Clamp01(Power / PowerCapacity); } }
	public float SolarProgress { get { return Mathf.Clamp01(SolarPower / SolarCapacity); } }
	public float FuelProgress { get { return Mathf.Clamp01(FuelPower / FuelCapacity); } }
	
	public bool OutOfPower { get { return Power <= 0; } }
	
	public float ConsumePower (float consumePower)
	{
		// Inactive stores add nothing to Power and are never drawn from.
		float takenSolar = cargo.Solar.Active ? cargo.Solar.Withdraw(consumePower) : 0f;
		float takenFuel = 0f;
		
		if (takenSolar < consumePower && cargo.Fuel.Active)
		{
			takenFuel = cargo.Fuel.Withdraw(consumePower - takenSolar);
		}
		
		// Example: asking for 10 when solar yields 6 asks fuel for 4; the sum can be less than
		// requested when both stores run short.
		return takenSolar + takenFuel;
	}
}
