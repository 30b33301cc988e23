/// <summary>
/// A saveable game document
/// </summary>
public class SaveGame
{
	/// <summary>
	/// Single-letter JSON keys keep saves small. Renaming a key stops existing saves from loading
	/// that field.
	/// </summary>
	[JSON.JsonName( "p" )]
	public InterstellarProfile Profile;

	[JSON.JsonName( "g" )]
	public GameData GameData;

	[JSON.JsonName( "b" )]
	public BasicSolarSystemData BasicSystemData;

	[JSON.JsonName( "s" )]
	public SolarSystemData SystemData;
}
