/*
 * Tutorial chapter that only runs the base start behaviour, adding nothing.
 */
using UnityEngine;

public class TutorialEmpty : TutorialChapterBase
{
	
	public TutorialEmpty()
	{
	}
	
	public override void StartTutorial()
	{
		base.StartTutorial();
	}
	
	
}
