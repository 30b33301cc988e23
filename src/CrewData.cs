/// <summary>
/// Pairs a user string with a distance; CreateDefault returns a four-slot array whose entries are
/// all null.
/// </summary>
public class CrewData
{
    public static int DEFAULT_CREW_SIZE = 4;

    [JSON.JsonName("user")]
    public string User;
    
    [JSON.JsonName("distance")]
    public float Distance;

    public static CrewData[] CreateDefault()
    {
        return new CrewData[DEFAULT_CREW_SIZE];
    }
}
