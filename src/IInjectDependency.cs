/*
 * Anything whose dependencies are injected asynchronously, returning a Unity Coroutine that
 * callers can wait on.
 */
using UnityEngine;

public interface IInjectDependency {

	Coroutine DoInject();

}
