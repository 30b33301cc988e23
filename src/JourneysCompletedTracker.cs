/// <summary>
/// Adds one each time JourneyManager reports a completed journey.
/// </summary>
public class JourneysCompletedTracker : BaseTracker {
	
	public override void StartTracking() {
		JourneyManager.JourneyCompleted += Completed;
	}

	void Completed() {
		AddValue(1);
	}
}
