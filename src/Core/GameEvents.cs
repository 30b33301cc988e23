/*
 * Static calls all go to one root dispatcher with no parent, which keeps one combined delegate per
 * event type and calls it on Invoke, then passes the event to its parent when asked.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game-wide event dispatcher: handlers are keyed by the event type. A dispatcher made with
/// a parent passes its events on to it.
/// </summary>
public class GameEvents : IEventDispatcher
{
	private static readonly GameEvents root = new GameEvents(null);

	private readonly IEventDispatcher parent;
	/// <summary>
	/// Keyed by the exact type argument T, so a handler subscribed for a base type is not called
	/// when Invoke is made with a derived T.
	/// </summary>
	private readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

	public GameEvents(IEventDispatcher parent)
	{
		this.parent = parent;
	}

	public static void Subscribe<T>(Action<T> handler)
	{
		((IEventDispatcher)root).Subscribe(handler);
	}

	public static void Unsubscribe<T>(Action<T> handler)
	{
		((IEventDispatcher)root).Unsubscribe(handler);
	}

	public static void Invoke<T>(T eventObject)
	{
		((IEventDispatcher)root).Invoke(eventObject);
	}

	void IEventDispatcher.Subscribe<T>(Action<T> handler)
	{
		Delegate current;
		// A missing entry leaves current null, and combining null with the handler gives the
		// handler alone.
		handlers.TryGetValue(typeof(T), out current);
		handlers[typeof(T)] = Delegate.Combine(current, handler);
	}

	void IEventDispatcher.Unsubscribe<T>(Action<T> handler)
	{
		Delegate current;
		if (handlers.TryGetValue(typeof(T), out current))
		{
			handlers[typeof(T)] = Delegate.Remove(current, handler);
		}
	}

	void IEventDispatcher.Invoke<T>(T eventObject, bool includeParents)
	{
		Delegate current;
		// Removing the last handler stores null under the type, hence the null check.
		if (handlers.TryGetValue(typeof(T), out current) && current != null)
		{
			((Action<T>)current)(eventObject);
		}
		if (includeParents && parent != null)
		{
			parent.Invoke(eventObject);
		}
	}
}
