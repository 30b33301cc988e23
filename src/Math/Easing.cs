/// <summary>
/// Easing curves from a start value to an end value, t running from 0 to 1.
/// </summary>
public static class Easing
{
	public static float EaseOutQuad(float from, float to, float t)
	{
		return Math.Lerp(from, to, 1f - (1f - t) * (1f - t));
	}

	public static float EaseInOutQuad(float from, float to, float t)
	{
		return Math.Lerp(from, to, t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t));
	}

	public static float EaseOutCubic(float from, float to, float t)
	{
		return Math.Lerp(from, to, 1f - (1f - t) * (1f - t) * (1f - t));
	}

	public static float EaseInOutCubic(float from, float to, float t)
	{
		return Math.Lerp(from, to, t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t));
	}

	public static float EaseOutQuart(float from, float to, float t)
	{
		return Math.Lerp(from, to, 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t));
	}

	/// <summary>
	/// The eased fraction for t; none leaves t as it is.
	/// </summary>
	public static float Ease(this EasingFunction function, float t)
	{
		switch (function)
		{
			case EasingFunction.easeIn: return t * t * t;
			case EasingFunction.easeOut: return EaseOutCubic(0f, 1f, t);
			case EasingFunction.easeInOut: return EaseInOutCubic(0f, 1f, t);
			case EasingFunction.easeInOutMild: return EaseInOutQuad(0f, 1f, t);
			default: return t;
		}
	}
}
