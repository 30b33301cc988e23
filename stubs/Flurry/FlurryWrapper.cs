// Stand-in for the Flurry analytics wrapper: each event is written to the log with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryWrapper
{
	public static void LogEvent(string eventName)
	{
		LogEvent(eventName, new Dictionary<string, string>());
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("[Flurry] " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}
