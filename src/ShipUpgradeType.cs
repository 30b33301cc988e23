/// <summary>
/// Fuel is 0, Energy 1 and Navigation 3, so Armor is 4 and Engine 5.
/// </summary>
public enum ShipUpgradeType {
	Fuel,
	Energy,
	Navigation = 3,
	Armor,
	Engine,
}
