/*
 * Counts one for each added Planet, skipping events flagged as Replaced, so swapping a planet does
 * not count again.
 */
using System;

public class AddPlanetCountTracker : BaseTracker {
	
	public override void StartTracking() {
		GameEvents.Subscribe<AddBodyEvent>(AddedBody);
	}

	void AddedBody(AddBodyEvent evt) {
		if (!evt.Replaced && evt.Body.metaInfo.type == SystemBodyLibrary.Type.Planet) {
			AddValue(1);
		}
	}
}
