using UnityEngine;

/// <summary>
/// Measures time from its creation, in game time or, when asked for, in real time that goes on
/// while the game is paused. Reads true while it runs. A value: a timer never started has no
/// duration and reads as expired.
/// </summary>
public struct Timer
{
	private readonly bool realTime;
	private readonly float start;

	public float duration { get; private set; }

	/// <summary>
	/// A timer with no duration, read for the time since its start.
	/// </summary>
	public Timer(bool realTime) : this(0f, realTime)
	{
	}

	/// <summary>
	/// resetOnConsecutiveStart is taken from the callers; a timer, being a value, starts anew
	/// whenever it is created again.
	/// </summary>
	public Timer(float duration, bool realTime = false, bool resetOnConsecutiveStart = false)
	{
		this.duration = duration;
		this.realTime = realTime;
		start = Now(realTime);
	}

	private static float Now(bool realTime)
	{
		return realTime ? Time.realtimeSinceStartup : Time.time;
	}

	public float time
	{
		get { return Now(realTime) - start; }
	}

	public float remaining
	{
		get { return Mathf.Max(0f, duration - time); }
	}

	public bool expired
	{
		get { return time >= duration; }
	}

	/// <summary>
	/// From 0 at the start to 1 at the end, and 1 for a timer without duration.
	/// </summary>
	public float progress
	{
		get { return duration > 0f ? Mathf.Clamp01(time / duration) : 1f; }
	}

	public static implicit operator bool(Timer timer)
	{
		return !timer.expired;
	}
}
