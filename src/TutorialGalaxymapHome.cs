/*
 * Tutorial chapter whose StartTutorial does nothing.
 */
using UnityEngine;

public class TutorialGalaxymapHome : TutorialChapterBase
{    
    public override void StartTutorial()
    {
    }
}
