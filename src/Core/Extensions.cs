using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers the game calls on engine and reflection types.
/// </summary>
public static class Extensions
{
	/// <summary>
	/// Puts the transform back at its parent's origin, unturned and unscaled.
	/// </summary>
	public static void Reset(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The rect of the same size centered on the point.
	/// </summary>
	public static Rect SetCenter(this Rect rect, Vector2 center)
	{
		return new Rect(center.x - rect.width / 2f, center.y - rect.height / 2f, rect.width, rect.height);
	}

	/// <summary>
	/// The type of that full name in any loaded assembly, or null; the type it is called on is not
	/// read, so it may be null.
	/// </summary>
	public static Type FindTypeInAssemblies(this Type type, string fullName)
	{
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type found = assembly.GetType(fullName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
