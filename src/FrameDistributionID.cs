/*
 * Spreads periodic work over frames: instances sharing a type parameter take successive slots, and
 * each tests true only on its own slot's frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameDistributionID<T>
{
	private int value;
	private int interval;

	private static Dictionary<System.Type, int> values = new Dictionary<System.Type, int>();

	public FrameDistributionID(int frameInterval)
	{
		System.Type t = typeof(T);
		interval = frameInterval;
		if(!values.ContainsKey(t)) {
			values.Add(t, 0);
		}

		value = values[t];
		// With interval 3, successive instances get slots 0, 1, 2, 0, since the counter is shared
		// per type.
		values[t] = (values[t] + 1) % interval;
	}

	public override string ToString()
	{
		return string.Format("ID: " + value + " " + interval + " " + UnityEngine.Time.frameCount);
	}

	public static implicit operator bool(FrameDistributionID<T> fd)
	{
		return fd.value == UnityEngine.Time.frameCount % fd.interval;
	}
}
