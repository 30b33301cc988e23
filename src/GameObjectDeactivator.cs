/*
 * Keeps its GameObject active only while no requester holds a deactivation. Every request and
 * release goes through one set, so repeated requests from one object count once and a single
 * release clears them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectDeactivator : MonoBehaviour {
	private HashSet<object> requesters = new HashSet<object>();

	public void RequestDeactivation(object requester) {
		requesters.Add(requester);
		bool isActive = requesters.Count == 0;

		if (gameObject.activeSelf != isActive) {
			gameObject.SetActive(isActive);
		}
	}

	public void ReleaseDeactivation(object requester) {
		requesters.Remove(requester);
		bool isActive = requesters.Count == 0;

		if (gameObject.activeSelf != isActive) {
			gameObject.SetActive(isActive);
		}
	}
}
