/*
 * Polls the save game's total distance travelled and sets the tracked value to it after each
 * Timer(1) wait, for as long as the application plays.
 */
using System.Collections;

public class DistanceTraveledTracker : BaseTracker {

	public override void StartTracking() {
		Coroutines.Run(TrackDistance());
	}

	IEnumerator TrackDistance()  {
		while(UnityEngine.Application.isPlaying) {
			var t = new Timer(1);
			while(t) {
				yield return null;
			}
			SetValue(InterstellarProfileManager.CurrentSaveGame.GameData.DistanceTravelled);
		}
	}

}
