/*
 * Shows a title-and-text window for each received chapter and, after the chapter ends, an optional
 * completed or failed popup. Two flags keep the coroutines in turn: a new window waits until no
 * window or popup is visible, and popups wait for the window to close. The window stays up while
 * hideTimeStamp lies in the future, and completion or the next button brings it down.
 */
using System.Collections;
using UnityEngine;
using GUINodes;

public class TutorialNotifier : TutorialSystemBase
{
	[SerializeField]
	private CoroutineSequenceElement showWindowCoroutineSequence;
	[SerializeField]
	private CoroutineSequenceElement hideWindowCoroutineSequence;
	[SerializeField]
	private UITimedAnimation tutorialNotifierTimedAnimation;


	[SerializeField]
	private CoroutineSequenceElement completedCoroutineSequence;
	[SerializeField]
	private CoroutineSequenceElement failedCoroutineSequence;

	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private UILabel textLabel;
	[SerializeField]
	private UILabel failedPopupLabel;

	[SerializeField]
	private UIButton skipTutorialButton;
	[SerializeField]
	private UIButton nextButton;
	
	[SerializeField]
	private SerializedString skipPopupTitle;
	[SerializeField]
	private SerializedString skipPopupDescription;
	
	private bool isTutWindowVisible;
	private bool isCompleteWindowVisible;
	private bool allowNextButton;
	private float hideTimeStamp;
	private TutorialChapterBase completedTutorial;
	private TutorialNotifierData notifierData;

	protected override void ReceivedTutorial()
	{
		StartCoroutine(ShowWindow());
	}

	protected override void CompletedTutorial(bool success)
	{
		// Stamping the current time lets the window coroutine close on its next frame; storing the
		// chapter lets ShowWindow tell whether its own chapter already finished.
		hideTimeStamp = Time.realtimeSinceStartup;
		completedTutorial = tutorial;
		if (success == true)
		{
			if (notifierData.ShowCompletedPopup == true)
			{
				StartCoroutine(ShowCompleted());
			}
		}
		else
		{
			if (notifierData.ShowFailedPopup == true)
			{
				StartCoroutine(ShowFailed());
			}
		}
	}

	private IEnumerator ShowWindow()
	{
		// Captured now, because the field may be replaced by a newer chapter while this coroutine
		// waits.
		TutorialChapterBase shownTutorial = tutorial;
		while(isCompleteWindowVisible == true || isTutWindowVisible == true)
		{
			yield return null;
		}

		notifierData = TutorialLibrary.GetTutorialAssetChapter(tutorial).NotifierData;

		if( notifierData.ShowNotifier == false )
		{
			yield break;
		}

		titleLabel.text = notifierData.NotifierTitle.Text;
		textLabel.text = notifierData.NotifierText.Text;
		skipTutorialButton.gameObject.SetActive(notifierData.ShowSkipTutorialButton);
		nextButton.gameObject.SetActive(notifierData.ShowNextButton);
		// Re-armed for each shown window, and only when the chapter shows the next button.
		allowNextButton = notifierData.ShowNextButton;

		UILabel nextLabel = nextButton.GetComponentInChildren<UILabel>(true);
		if(nextLabel != null)
			nextLabel.text = notifierData.NextButtonText;

		// Keeps the window open until CompletedTutorial or NexPressed sets the stamp to the
		// current time; a chapter that completed while this waited keeps its stamp.
		if( completedTutorial != shownTutorial )
		{
			hideTimeStamp = float.MaxValue;
		}
		isTutWindowVisible = true;
		if( notifierData.AnimateIn == true )
		{
			yield return showWindowCoroutineSequence.Run();
		}
		else
		{
			// Without animation, the window jumps to the end of the timed animation; Sample(0f)
			// below jumps back to its start.
			tutorialNotifierTimedAnimation.Sample(1f);
		}

		// Polls on real time, which ignores the time scale, so the wait still ends while game time
		// is paused.
		while( hideTimeStamp >= Time.realtimeSinceStartup )
		{
			yield return null;
		}

		if( notifierData.AnimateOut == true )
		{
			yield return hideWindowCoroutineSequence.Run();
		}
		else
		{
			tutorialNotifierTimedAnimation.Sample(0f);
		}

		isTutWindowVisible = false;
}

private IEnumerator ShowCompleted()
	{
		// Waits for the chapter window to close so a popup never overlaps it;
		// isCompleteWindowVisible then holds back the next chapter's window.
		while( isTutWindowVisible == true )
		{
			yield return null;
		}

		isCompleteWindowVisible = true;
		yield return completedCoroutineSequence.Run();
		isCompleteWindowVisible = false;
	}
	
	private IEnumerator ShowFailed()
	{
		while( isTutWindowVisible == true )
		{
			yield return null;
		}

		failedPopupLabel.text = notifierData.FailedPopupText;
		isCompleteWindowVisible = true;
		yield return failedCoroutineSequence.Run();
		isCompleteWindowVisible = false;
	}

	public void NexPressed()
	{
		// Guards against double presses; the flag is cleared so a second press cannot skip the
		// next chapter too. A popup takes the press, as it takes the taps and keys behind it.
		if( allowNextButton == true && !GUINodes.PopupState.PopupActive )
		{
			hideTimeStamp = Time.realtimeSinceStartup;
			allowNextButton = false;
			tutorial.Skip();
		}
	}

	public void SkipTutorial()
	{
		// Asks for confirmation in a popup; only confirming skips the tutorial through the
		// manager, and cancelling leaves it running.
		GUINodesMachineEventSystem.Instance.InvokePopupEvent( new ConfirmCancelPopupRequest(skipPopupTitle, skipPopupDescription, 
			() => 
			{
				Hub.TutorialManager.SkipTutorial();
			},
			() => 
			{ 
				//Cancel, so do nothing
			} , 100) );
	}
}
