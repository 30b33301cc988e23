/*
 * Hides tutorial-tagged UI elements by type while a chapter runs. Elements register through
 * announcement events into a type-to-list table, and duplicates are ignored. Each received chapter
 * hides every registered element of its listed types, and the manager's tutorial completion shows
 * them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialUIDisabler : TutorialSystemBase
{
	private TutorialUIDisablerData disablerData;
	private TutorialUIDisableElement[] objectsDisabled;

	private Dictionary<TutorialUIDisablerData.TutorialUIDisablerElementType, List<TutorialUIDisableElement>> disableUILookup;

	protected override void Awake()
	{
		base.Awake();

		disableUILookup = new Dictionary<TutorialUIDisablerData.TutorialUIDisablerElementType, List<TutorialUIDisableElement>>();

		GameEvents.Subscribe<TutorialUIDisableEvent>(ReceivedUIDisableEvent);
		// Asks elements that are already awake to announce themselves again, since their first
		// event went out before this subscribed.
		GameEvents.Invoke<RequestTutorialUIDisableEvent>(new RequestTutorialUIDisableEvent());
		
		Hub.TutorialManager.TutorialCompleted += OnTutorialCompleted;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		GameEvents.Unsubscribe<TutorialUIDisableEvent>(ReceivedUIDisableEvent);
		Hub.TutorialManager.TutorialCompleted -= OnTutorialCompleted;
	}

	private void OnTutorialCompleted()
	{
		//Enable UI
		EnableUI();
	}

	protected override void ReceivedTutorial()
	{
		disablerData = TutorialLibrary.GetTutorialAssetChapter(tutorial).UIDisablerData;
		DisableUI();
	}

	/// <summary>
	/// Chapter completion leaves elements hidden; they come back only when the manager reports the
	/// tutorial completed or a new chapter is received.
	/// </summary>
	protected override void CompletedTutorial(bool success)
	{
	}

	private void ReceivedUIDisableEvent(TutorialUIDisableEvent evt)
	{
		if( disableUILookup.ContainsKey(evt.UIType) == false )
		{
			disableUILookup.Add(evt.UIType, new List<TutorialUIDisableElement>());
		}

		if( disableUILookup[evt.UIType].Contains(evt.ObjectToDisable) == false )
		{
			disableUILookup[evt.UIType].Add(evt.ObjectToDisable);
		}
	}

	private void DisableUI()
	{
		//In case Disable gets called more than once for some reason
		if( objectsDisabled != null )
		{
			// Showing the previous chapter's elements first makes any type not listed again
			// visible; for example, types A then B leave only B hidden.
			EnableUI();
		}

		List<TutorialUIDisableElement> objectsToDisable = new List<TutorialUIDisableElement>();
		for( int i = 0; i < disablerData.ElementsToDisable.Length; i++)
		{
			if( disableUILookup.ContainsKey(disablerData.ElementsToDisable[i]) == true )
			{
				objectsToDisable.AddRange(disableUILookup[disablerData.ElementsToDisable[i]]);
			}
		}

		objectsDisabled = objectsToDisable.ToArray();
		for( int i = 0; i < objectsDisabled.Length; i++ )
		{
			objectsDisabled[i].Hide();
		}
	}

	private void EnableUI()
	{
		if( objectsDisabled != null )
		{
			for( int i = 0; i < objectsDisabled.Length; i++ )
			{
				objectsDisabled[i].Show();
			}
		}
		// Null marks that this disabler currently hides nothing.
		objectsDisabled = null;
	}
}
