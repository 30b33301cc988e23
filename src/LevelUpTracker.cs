/*
 * After each Timer(5) wait, sets the tracked value to the profile's Level plus one.
 */
using System.Collections;

public class LevelUpTracker : BaseTracker {

	public override void StartTracking() {
		Coroutines.Run(TrackLevel());
	}

	IEnumerator TrackLevel()  {
		while(UnityEngine.Application.isPlaying) {
			var t = new Timer(5);
			while(t) {
				yield return null;
			}
			SetValue(InterstellarProfileManager.CurrentSaveGame.Profile.Level + 1);
		}
	}

}
