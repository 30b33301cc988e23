/// <summary>
/// The black hole stop, which sits on the line and has no data of its own to show.
/// </summary>
public class BlackHoleEntryUI : JourneyEntryUI
{
}
