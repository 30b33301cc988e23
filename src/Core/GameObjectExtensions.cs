using UnityEngine;

/// <summary>
/// Helpers the game calls on GameObjects.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The object's component of that type, added first when it has none.
	/// </summary>
	public static T RequireComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		return component != null ? component : gameObject.AddComponent<T>();
	}
}
