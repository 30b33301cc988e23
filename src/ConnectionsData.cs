/// <summary>
/// Holds a list of connection strings read from the JSON key "connections".
/// </summary>
public class ConnectionsData 
{
    [JSON.JsonName("connections")]
    public string[] Connections;
}
