/*
 * Base for tutorial UI systems. It gathers named transforms from lookup events into a shared
 * table. For each received chapter it stores the chapter, subscribes to its completion and calls
 * ReceivedTutorial; completion unsubscribes and calls CompletedTutorial. Subclasses that override
 * Awake or OnDestroy must call the base.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialSystemBase : MonoBehaviour
{
	protected TutorialChapterBase tutorial;
	protected Dictionary<string, Transform> transformLookup;

	protected virtual void Awake()
	{
		transformLookup = new Dictionary<string, Transform>();

		GameEvents.Subscribe<TransformLookupEvent>(MaskLookupReceived);
		GameEvents.Subscribe<TutorialReceivedEvent>(TutorialReceived);
		// Invoked after subscribing, so any lookup events sent in answer reach this table.
		GameEvents.Invoke( new RequestTransformLookupEvent());
	}

	protected virtual void OnDestroy()
	{
		GameEvents.Unsubscribe<TransformLookupEvent>(MaskLookupReceived);
		GameEvents.Unsubscribe<TutorialReceivedEvent>(TutorialReceived);
	}

	private void MaskLookupReceived(TransformLookupEvent evt)
	{
		if( evt.WasDestroyed == true )
		{
			transformLookup.Remove(evt.Id);
		}
		else
		{
			transformLookup[evt.Id] = evt.LookupTransform;
		}
	}

	private void TutorialReceived(TutorialReceivedEvent evt)
	{
		tutorial = evt.Tutorial;
		evt.Tutorial.TutorialCompleted += Completed;
		ReceivedTutorial();
	}

	private void Completed(bool success)
	{
		tutorial.TutorialCompleted -= Completed;
		CompletedTutorial(success);
	}

	protected abstract void ReceivedTutorial();

	protected abstract void CompletedTutorial(bool success);
}
