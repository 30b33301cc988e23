/*
 * Counts one for each added body of type Moon, reported through AddValue, including replaced
 * bodies.
 */
using System;

public class AddMoonCountTracker : BaseTracker {
	
	public override void StartTracking() {
		GameEvents.Subscribe<AddBodyEvent>(AddedBody);
	}

	void AddedBody(AddBodyEvent evt) {
		if (evt.Body.metaInfo.type == SystemBodyLibrary.Type.Moon) {
			AddValue(1);
		}
	}
}
