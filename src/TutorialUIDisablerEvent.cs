/// <summary>
/// Two event payloads: a request asking every disableable element to announce itself, and the
/// announcement carrying an element and its type.
/// </summary>
public class RequestTutorialUIDisableEvent
{
	public RequestTutorialUIDisableEvent()
	{

	}
}

public class TutorialUIDisableEvent
{
	public TutorialUIDisablerData.TutorialUIDisablerElementType UIType;
	public TutorialUIDisableElement ObjectToDisable;

	public TutorialUIDisableEvent(TutorialUIDisablerData.TutorialUIDisablerElementType uiType, TutorialUIDisableElement objectToDisable)
	{
		UIType = uiType;
		ObjectToDisable = objectToDisable;
	}
}
