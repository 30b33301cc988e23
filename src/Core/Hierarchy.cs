using UnityEngine;

/// <summary>
/// Finds components through tags and parents.
/// </summary>
public static class Hierarchy
{
	/// <summary>
	/// The component on the object tagged with the given tag, by default the type's name; null when
	/// no active object has the tag.
	/// </summary>
	public static T GetComponentWithTag<T>(string tag = null) where T : Component
	{
		GameObject tagged = GameObject.FindWithTag(tag ?? typeof(T).Name);
		return tagged != null ? tagged.GetComponent<T>() : null;
	}

	/// <summary>
	/// The nearest component on the object itself or one of its parents.
	/// </summary>
	public static T GetComponentInParents<T>(this GameObject gameObject) where T : Component
	{
		for (Transform transform = gameObject.transform; transform != null; transform = transform.parent)
		{
			T component = transform.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	public static T GetComponentInParents<T>(this Component component) where T : Component
	{
		return component.gameObject.GetComponentInParents<T>();
	}
}
