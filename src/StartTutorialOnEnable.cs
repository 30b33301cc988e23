/*
 * When enabled, waits for a save game to exist and picks the first id in tutorialIds whose
 * tutorial is not completed. It then waits one frame plus waitTime seconds and starts that
 * tutorial; if every id is completed, nothing starts. Disabling stops the pending coroutine.
 */
using UnityEngine;
using System.Collections;

public class StartTutorialOnEnable : MonoBehaviour
{
	[SerializeField] float waitTime;
	[SerializeField] string[] tutorialIds;

	void OnEnable ()
	{
		StartCoroutine("RunTutorial");
	}

	void OnDisable ()
	{
		StopCoroutine("RunTutorial");
	}

	private IEnumerator RunTutorial()
	{
		while (InterstellarProfileManager.CurrentSaveGame == null)
		{
			yield return null;
		}

		string currentTutorialId = string.Empty;

		for (int i = 0; i < tutorialIds.Length; i++)
		{
			if (!Hub.Game.IsTutorialCompleted(tutorialIds[i]))
			{
				currentTutorialId = tutorialIds[i];
				break;
			}
		}
	
		

		yield return null;

		if (waitTime > 0f)
		{
			var t = new Timer(waitTime);
			while (t)
			{
				yield return null;
			}
		}
		


		if (!string.IsNullOrEmpty(currentTutorialId))
		{
			Hub.TutorialManager.StartTutorial(currentTutorialId);
		}
	}
}
