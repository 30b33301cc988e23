/*
 * Marks a UI object of one type as hideable by the tutorial. It announces itself on Awake and
 * again on each request event. It remembers a Hide, so re-enabling the object turns it off again
 * until Show is called.
 */
using UnityEngine;

public class TutorialUIDisableElement : MonoBehaviour
{
	[SerializeField]
	private TutorialUIDisablerData.TutorialUIDisablerElementType uiType;

	private bool shouldHide;

	private void Awake()
	{
		GameEvents.Subscribe<RequestTutorialUIDisableEvent>(RequestTutorialUIDisable);
		GameEvents.Invoke( new TutorialUIDisableEvent(uiType, this));
	}

	private void OnEnable()
	{
		if (shouldHide == true)
		{
			gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		GameEvents.Unsubscribe<RequestTutorialUIDisableEvent>(RequestTutorialUIDisable);
	}

	private void RequestTutorialUIDisable(RequestTutorialUIDisableEvent evt)
	{
		GameEvents.Invoke( new TutorialUIDisableEvent(uiType, this));
	}

	public void Hide()
	{
		shouldHide = true;
		gameObject.SetActive(false);
	}

	public void Show()
	{
		shouldHide = false;
		gameObject.SetActive(true);
	}
}
