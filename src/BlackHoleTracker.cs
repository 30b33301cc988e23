
/// <summary>
/// Adds one each time the black hole minigame reports it has finished.
/// </summary>
public class BlackHoleTracker : BaseTracker {
	
	public override void StartTracking() {
		Hub.Game.BlackholeGameManager.BlackholeMinigameFinished += Completed;
	}

	void Completed() {
		AddValue(1);
	}
}
