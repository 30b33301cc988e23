/// <summary>
/// Marker event with no data.
/// </summary>
public class BlacholeFinishedEvent
{
}
