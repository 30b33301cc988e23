using UnityEngine;

public static class UIAnimationUtils
{
	/// <summary>
	/// Grows from 0 at t = 0 to 1 at t = 1, overshooting and swinging back with a shrinking swing,
	/// e.g. 1.36 at t = 0.4 and 0.96 at t = 0.8.
	/// </summary>
	public static float Wobble(float t)
	{
		return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * (1f - t) * (1f - t);
	}
}
