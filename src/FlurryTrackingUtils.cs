using UnityEngine;
using System;

/// <summary>
/// A collection of static helper methods for Flurry tracking.
/// </summary>
public static class FlurryTrackingUtils
{
	/// <summary>
	/// Formats the given time value to a string.
	/// </summary>
	/// <param name="time">The time to format.</param>
	/// <returns>A string containing the formatted value.</returns>
	public static string FormatTime(float time)
	{
		return time.ToString();
	}
	
	/// <summary>
	/// Formats the given distance value to a string.
	/// </summary>
	/// <param name="distance">The distance to format.</param>
	/// <returns>A string containing the formatted value.</returns>
	public static string FormatDistance(float distance)
	{
		return distance.ToString();
	}

	public static string GetBodyType(SystemBodyLibrary.Info info)
	{
		switch (info.type)
		{
		case SystemBodyLibrary.Type.Planet:
			// Asteroids and comets are planet types but are reported under their arch type; all
			// other bodies report their type.
			if (info.archType == SystemBodyLibrary.ArchType.Asteroid || info.archType == SystemBodyLibrary.ArchType.Comet)
			{
				return info.archType.ToString();
			}

			return info.type.ToString();
		default:
			return info.type.ToString();
		}
	}

	public static string GetBodyVariation(SystemBodyLibrary.Info info)
	{
		var variations = SystemBodyLibrary.GetBodiesOfArchType(info.type, info.archType);
		// One-based index among bodies of the same type and arch type; a body not found in that
		// list gives IndexOf -1, so 0.
		int id = Array.IndexOf(variations, info)+1;

		switch (info.archType)
		{
		case SystemBodyLibrary.ArchType.Rock:
		case SystemBodyLibrary.ArchType.Metal:
		case SystemBodyLibrary.ArchType.Water:
		case SystemBodyLibrary.ArchType.Gas:
			// The arch types listed here get their name as a prefix, e.g. "Gas - Variation 2"; all
			// others get only "Variation n".
			return string.Format("{0} - Variation {1}", info.archType, id);
		default:
			return string.Format("Variation {0}", id);
		}
	}
}
