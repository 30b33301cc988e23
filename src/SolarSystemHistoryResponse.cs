/*
 * JSON response that pairs a solar system id with its history records, with fields mapped through
 * JsonName.
 */
using static JSON;

public struct SolarSystemHistoryResponse {
	[JsonName("solar_system_id")]
	public string SolarSystemId;

	[JsonName("histories")]
	public SolarSystemHistoryData[] Histories;
}
