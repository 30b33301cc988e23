/// <summary>
/// Lists friend and random system id arrays, plus journeys that carry no JSON name.
/// </summary>
public class GalaxyMapData
{
    [JSON.JsonName("friendSystems")]
    public string[] friendSystemIds;

    [JSON.JsonName("randomSystems")]
    public string[] randomSystemIds;

    public JourneyData[] journeys;
}
