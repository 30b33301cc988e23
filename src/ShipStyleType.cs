/// <summary>
/// Four ship style choices, numbered 0 to 3 by default.
/// </summary>
public enum ShipStyleType {
	Style1,
	Style2,
	Style3,
	Style4,
}
