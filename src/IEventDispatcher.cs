/*
 * Event bus keyed by type: handlers subscribe per event type, and Invoke also reaches parents by
 * default.
 */
using System;

public interface IEventDispatcher {

	void Subscribe<T>(Action<T> handler);

	void Unsubscribe<T>(Action<T> handler);

	void Invoke<T>(T eventObject, bool includeParents = true);
}
