/// <summary>
/// Holds plain player-activity counters saved under short JSON keys. They cover sessions,
/// customizations, play time, orbits and crashes, plus started and completed systems, journeys and
/// black holes, and black-hole deaths.
/// </summary>
public class TrackingData
{
    [JSON.JsonName("ses")]
    public int SessionCount;
    [JSON.JsonName("cust")]
    public int CustomizedCount;
    [JSON.JsonName("pt")]
    public float TotalPlayTime;
    [JSON.JsonName("orb")]
    public int NumberOfOrbits;
    [JSON.JsonName("cr")]
    public int NumberOfCrashes;
    [JSON.JsonName("ss")]
    public int NumberOfSystemsStarted;
    [JSON.JsonName("cs")]
    public int NumberOfSystemsCompleted;
    [JSON.JsonName("sj")]
    public int NumberOfJourneysStarted;
    [JSON.JsonName("cj")]
    public int NumberOfJourneysCompleted;
    [JSON.JsonName("sb")]
    public int NumberOfBlackholesStarted;
    [JSON.JsonName("cb")]
    public int NumberOfBlackholesCompleted;
    [JSON.JsonName("db")]
    public int NumberOfBlackholesDeaths;
}
