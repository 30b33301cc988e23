/*
 * Base for one tutorial chapter. Starting and stopping toggle the Running flag, and stopping also
 * runs the Cleanup hook. Success or failure is reported through the TutorialCompleted event; Skip
 * and the two external calls stop the chapter before raising the result.
 */
using System;
using UnityEngine;

public abstract class TutorialChapterBase
{
	public string TutorialId;
	public string ChapterId;

	/// <summary>
	/// Starts with an empty handler so raising it never needs a null check.
	/// </summary>
	public event Action<bool> TutorialCompleted = delegate { };

	private UICanvas _canvas;
	protected UICanvas Canvas
	{
		get { return _canvas ?? (_canvas = Hierarchy.GetComponentWithTag<UICanvas>()); }
	}
	protected bool Running { get; private set; }

	public virtual void StartTutorial()
	{
		Running = true;
	}

	public virtual void StopTutorial()
	{
		Running = false;
		Cleanup();
	}

	protected virtual void CompleteTutorial()
	{
		TutorialCompleted(true);
	}

	protected virtual void FailTutorial()
	{
		TutorialCompleted(false);
	}

	protected virtual void Cleanup()
	{
		
	}

	public virtual void Skip()
	{
		StopTutorial();
		CompleteTutorial();
	}

	public void ExternalForceComplete()
	{
		StopTutorial();
		CompleteTutorial();
	}

	public void ExternalForceFail()
	{
		StopTutorial();
		FailTutorial();
	}
}
