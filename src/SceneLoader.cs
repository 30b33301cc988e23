/*
 * Loads a list of scenes additively, one after another, on the shared coroutine runner, exposing
 * overall progress and raising SceneLoaded for each scene. LoadScenes drives the sequence and
 * LoadScene handles one scene. They communicate through subProgress, which LoadScene writes and
 * LoadScenes polls each frame.
 */
using System.Collections;
using UnityEngine;

public class SceneLoader
{
    public bool Finished { get { return finishedLoading; } }
    
    public float Progress { get { return progress; } }
    
    /// <summary>
    /// Starts with an empty handler, so raising the event needs no null check.
    /// </summary>
    public event System.Action<string> SceneLoaded = ( a ) => { };

    public void Load( string[] scenesToLoad )
    {
        Coroutines.Run( LoadScenes( scenesToLoad ) );
    }

    private bool finishedLoading = false;

    private float progress = 0.0f;
    private float subProgress = 0.0f;

    private IEnumerator LoadScenes( string[] scenesToLoad )
    {
        progress = 0.0f;

        // Each scene gets an equal share: with four scenes the step is 0.25, so halfway through
        // the third scene progress reads 0.5 + 0.25 * 0.5 = 0.625. With an empty list the loop is
        // skipped and loading finishes at once.
        float step = 1.0f / scenesToLoad.Length;

        for ( int i = 0; i < scenesToLoad.Length; ++i )
        {
            float startProgress = progress;

            subProgress = 0.0f;
            Coroutines.Run( LoadScene( scenesToLoad[i] ) );
            while ( subProgress < 1.0f )
            {
                progress = startProgress + step * subProgress;
                yield return null;
            }
            progress = startProgress + step;
        }

        progress = 1.0f;

        finishedLoading = true;
    }

    private IEnumerator LoadScene( string sceneName )
    {
        var handle = SceneLoading.LoadLevelAdditiveAsync( sceneName );

        Timer t = new Timer( 3.0f, true );
        bool slowLoadingMessageShown = false;

        // Loops while the handle tests true, logging the slow-loading warning once after three
        // seconds.
        while ( handle )
        {
            subProgress = handle.Progress;

            if ( t.expired && !slowLoadingMessageShown )
            {
                Debug.LogWarning( "[SceneLoader] Scene '" + sceneName + "' is taking long to load. Please check if the scene name is correct and if its included in the build settings." );
                slowLoadingMessageShown = true;
            }

            yield return null;
        }

        // Forcing 1 ends the waiting loop in LoadScenes even if the last reported progress was
        // lower.
        subProgress = 1.0f;

        SceneLoaded( sceneName );
    }
}
