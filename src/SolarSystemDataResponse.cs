using static JSON;

/// <summary>
/// response class: SolarSystemDataResponse
/// </summary>
public struct SolarSystemDataResponse {
	/// <summary>
	/// The id key maps to SolarSystemId.
	/// </summary>
	[JsonName("id")]
	public string SolarSystemId;

	[JsonName("configuration")]
	public SolarSystemData Configuration; 
}
