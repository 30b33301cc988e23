using UnityEngine;

/// <summary>
/// A class for controlling timers based on time from the perspective of the player or the journey itself. 
/// </summary>
public class MissionTimerUI : MonoBehaviour 
{
    [SerializeField]
    private TimePassedLabel earthTimeLabel;

    [SerializeField]
    private TimePassedLabel localTimeLabel;
    
    private MissionTimeTracker missionTimer;

    [SerializeField]
    private string timeTrackerTag = "FlightTimeTracker";

    protected void Start()
    {
        missionTimer = Hierarchy.GetComponentWithTag<MissionTimeTracker>(timeTrackerTag);
    }

    protected void Update()
    {
        // During a journey, times come from the journey; otherwise they come from the tagged
        // tracker that was found in Start.
        if(JourneyManager.JourneyInProgress)
        {
            earthTimeLabel.UpdateTimepan(JourneyManager.EarthTime);
            localTimeLabel.UpdateTimepan(JourneyManager.LocalTime);
        }
        else
        {
            earthTimeLabel.UpdateTimepan(missionTimer.EarthTime);
            localTimeLabel.UpdateTimepan(missionTimer.LocalTime);
        }
    }
}
