/*
 * After each Timer(1) wait, sets the tracked value to the save's Experience resource for as long
 * as the application plays.
 */
using System.Collections;

public class ResearchPointsPickedUpTracker : BaseTracker {
	
	public override void StartTracking() {
		Coroutines.Run(TrackPickups());
	}

	IEnumerator TrackPickups()  {
		while(UnityEngine.Application.isPlaying) {
			var t = new Timer(1);
			while(t) {
				yield return null;
			}
			SetValue(InterstellarProfileManager.CurrentSaveGame.GameData.Resources.Experience);
		}
	}
}
