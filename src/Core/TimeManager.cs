using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sets the time scale from the modifiers of all owners: their product, 1 with none. An owner
/// has one modifier; adding again replaces it.
/// </summary>
public static class TimeManager
{
	private static readonly Dictionary<object, float> modifiers = new Dictionary<object, float>();

	public static void AddTimeModifier(object owner, float scale)
	{
		modifiers[owner] = scale;
		Apply();
	}

	/// <summary>
	/// Stops game time while the owner holds it.
	/// </summary>
	public static void AddPauseTimeModifier(object owner)
	{
		AddTimeModifier(owner, 0f);
	}

	public static void RemoveTimeModifier(object owner)
	{
		if (modifiers.Remove(owner))
		{
			Apply();
		}
	}

	private static void Apply()
	{
		float scale = 1f;
		foreach (float modifier in modifiers.Values)
		{
			scale *= modifier;
		}
		Time.timeScale = scale;
	}
}
