using UnityEngine;

/// <summary>
/// The studio's math helpers. In the global namespace, so it is the Math that files importing
/// System mean.
/// </summary>
public static class Math
{
	/// <summary>
	/// Not clamped: t outside 0 to 1 extends past the ends.
	/// </summary>
	public static float Lerp(float from, float to, float t)
	{
		return from + (to - from) * t;
	}

	public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return from + (to - from) * t;
	}

	/// <summary>
	/// A box that holds no point, so the first Encapsulate gives exactly the encapsulated bounds.
	/// </summary>
	public static Bounds GetEmptyBox()
	{
		return new Bounds(Vector3.zero, Vector3.one * -2e30f);
	}
}
