using UnityEngine;
using System.Collections;

/// <summary>
/// Utility script starting the defined tutorial after configured time.
/// </summary>
public class DebugStartTutorial : MonoBehaviour
{
	[SerializeField]
	float waitTime;

	[SerializeField]
	string tutorialId;
	
	/// <summary>
	/// Behaviour entry.
	/// </summary>
	IEnumerator Start()
	{
		// wait seconds
		Timer t = new Timer(this.waitTime);

		// The Timer tests true while time remains, so the loop waits one frame per step until the
		// wait is over.
		while (t)
		{
			yield return null;
		}

		// start the tutorial render and logic
		Hub.TutorialManager.StartTutorial(this.tutorialId);
	}
}
