using System;
using static JSON;

/// <summary>
/// The header of a solar system as the web service lists it; the full system data is loaded on
/// demand and kept by SolarSystemDataManager.
/// </summary>
public class BasicSolarSystemData
{
	[JsonName("id")]
	public string Id;

	[JsonName("owner_id")]
	public string OwnerId;

	[JsonName("link")]
	public string Link;

	/// <summary>
	/// The loaded system data, or null until Load has succeeded.
	/// </summary>
	public SolarSystemData SystemData { get { return SolarSystemDataManager.GetSolarSystemData(Id); } }

	public bool IsComplete { get { return SystemData != null; } }

	public void Load(Action<WebError> callback)
	{
		SolarSystemDataManager.LoadSystemData(Id, (error, data) => callback(error));
	}
}
