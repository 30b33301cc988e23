
/// <summary>
/// Adds one each time the game manager reports the game has finished.
/// </summary>
public class SolarSystemCompletedTracker : BaseTracker {
	
	public override void StartTracking() {
		Hub.Game.GameManager.GameFinished += Completed;
	}

	void Completed() {
		AddValue(1);
	}
}
