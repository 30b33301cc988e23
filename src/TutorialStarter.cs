/*
 * Starts the first tutorial in its list that the game has not marked completed. RunTutorial
 * launches a coroutine that waits for a save game, picks the id, and waits one frame plus the
 * optional waitTime. It then asks the tutorial manager to start that tutorial; if every id is
 * completed, nothing starts.
 */
using UnityEngine;
using System.Collections;

public class TutorialStarter : MonoBehaviour 
{
    public void RunTutorial()
    {
        StartCoroutine( "DelayedTutorialStarter" );
    }
    
    [SerializeField]
    private float waitTime;
    
    [SerializeField]
    private string[] tutorialIds;

    private IEnumerator DelayedTutorialStarter()
    {
        while(InterstellarProfileManager.CurrentSaveGame == null)
        {
            yield return null;            
        }

        string currentTutorialId = string.Empty;
        
        // Find current tutorial
        for( int i = 0; i < tutorialIds.Length; ++i )
        {
            // Ids are checked in array order and the first uncompleted one wins.
            if( !Hub.Game.IsTutorialCompleted( tutorialIds[i]) ) 
            {
                currentTutorialId = tutorialIds[i];
                break;
            }
        }

        yield return null;

        // A zero or negative waitTime skips the timer.
        if ( waitTime > 0.0f )
        {
            Timer t = new Timer( waitTime );
            while ( t )
            {
                yield return null;
            }
        }

        if ( !string.IsNullOrEmpty( currentTutorialId ) )
        {
            Hub.TutorialManager.StartTutorial( currentTutorialId );
        }
    }
}
