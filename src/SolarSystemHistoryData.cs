/// <summary>
/// Pairs a user id with the resources that user dropped in a system and the location string where
/// they lie.
/// </summary>
public class SolarSystemHistoryData
{
    [JSON.JsonName("user_id")]
    public string UserId;
    [JSON.JsonName("dropped_resource_location")]
    public string DroppedLocation;
    [JSON.JsonName("dropped_resources")]
    public ResourceData DroppedResources;

    public static SolarSystemHistoryData[] CreateDefault()
    {
        //Returns an empty collection for a default
        return new SolarSystemHistoryData[0];
    }
}
