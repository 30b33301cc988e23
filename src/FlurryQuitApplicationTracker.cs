/*
 * When the application quits, logs a Flurry event with the unscaled play time since startup,
 * rounded to whole seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryQuitApplicationTracker : MonoBehaviour 
{
    protected void OnApplicationQuit()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>() 
        {
            { "Play time", Mathf.Round( Time.unscaledTime ).ToString() },
        };

        FlurryWrapper.LogEvent( "Quit Application", parameters );
    }
}
