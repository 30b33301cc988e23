/// <summary>
/// Holds a solar system's id string and the array of beacons found in it.
/// </summary>
public class BeaconCollectionData 
{
    [JSON.JsonName("id")]
    public string SolarSystemId;

    [JSON.JsonName("beacons")]
    public BeaconData[] Beacons;
}
