/*
 * Counts one for each added body whose archetype is Asteroid, reported through AddValue.
 */
using System;


public class AddAsteroidCountTracker : BaseTracker {
	
	public override void StartTracking() {
		GameEvents.Subscribe<AddBodyEvent>(AddedBody);
	}

	void AddedBody(AddBodyEvent evt) {
		if (evt.Body.metaInfo.archType == SystemBodyLibrary.ArchType.Asteroid) {
			AddValue(1);
		}
	}
}
