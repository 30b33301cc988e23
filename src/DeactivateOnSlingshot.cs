/*
 * Hides the target of a GameObjectDeactivator while the tagged FlightInput reports slingshotting,
 * and counts this component as one deactivation requester. Awake applies the starting state and
 * then launches a coroutine that compares the flag with the last seen value every frame. OnDestroy
 * releases a request that is still held.
 */
using UnityEngine;
using System.Collections;

public class DeactivateOnSlingshot : MonoBehaviour {
	[SerializeField] private GameObjectDeactivator deactivator;

	private FlightInput flightInput;
	private bool wasSlinghotting;

	protected void Awake() {
		flightInput = Hierarchy.GetComponentWithTag<FlightInput>("FlightInput");
		wasSlinghotting = flightInput.Slingshotting;
		UpdateSlingshotState(wasSlinghotting);
		
		Coroutines.Run(Monitor());
	}

	protected void OnDestroy() {
		if (wasSlinghotting && deactivator != null) {
			UpdateSlingshotState(false);
			wasSlinghotting = false;
		}
	}

	private IEnumerator Monitor() {
		// The loop ends once this component is destroyed and compares equal to null.
		while (this != null) {
			if (flightInput.Slingshotting != wasSlinghotting) {
				UpdateSlingshotState(!wasSlinghotting);
				wasSlinghotting = flightInput.Slingshotting;
			}

			yield return null;
		}
	}

	private void UpdateSlingshotState(bool slingshotting) {
		if (slingshotting) {
			deactivator.RequestDeactivation(this);
		} else {
			deactivator.ReleaseDeactivation(this);
		}
	}
}
