/*
 * Logs a Flurry event each time the application pauses or resumes, carrying a running pause count
 * and the unscaled play time rounded to whole seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryPauseApplicationTracker : MonoBehaviour 
{
	private int pauseAmount;

    protected void OnApplicationPause( bool pause )
    {
        // Only pauses increment the count, so a resume reports the same count as the pause before
        // it.
        if ( pause )
        {
            ++pauseAmount;
        }

        Dictionary<string, string> parameters = new Dictionary<string, string>() 
        {
            { "Pause count", pauseAmount.ToString() },
            { "Play time", Mathf.Round( Time.unscaledTime ).ToString() },
        };

        FlurryWrapper.LogEvent( ( pause ) ? "Pause Application" : "Resume Application", parameters );
    }
}
