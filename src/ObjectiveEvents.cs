/// <summary>
/// Event payloads: one carries a received objective, the other marks completion with no data.
/// </summary>
public class ObjectiveReceivedEvent
{	
	public ObjectiveBase Objective;

	public ObjectiveReceivedEvent(ObjectiveBase objective)
	{
		Objective = objective;
	}
}

public class ObjectivesCompletedEvent
{

}
