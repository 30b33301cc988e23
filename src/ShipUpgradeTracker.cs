/*
 * After each Timer(1) wait, sets the tracked value to the ship's current upgrade amount.
 */
using System.Collections;

public class ShipUpgradeTracker : BaseTracker {

	public override void StartTracking() {
		Coroutines.Run(Track());
	}

	IEnumerator Track()  {
		while(UnityEngine.Application.isPlaying) {
			var t = new Timer(1);
			while(t) {
				yield return null;
			}
			SetValue(Hub.Ship.Upgrades.CurrentUpgradeAmount());
		}
	}
}
