/*
 * Holds one global on/off flag that any code can set with Enable or Disable, or flip with Toggle.
 */
using UnityEngine;

public static class DebugGUI {
	public static bool enabled { get; private set; }

	public static void Toggle()
	{
		if (enabled)
		{
			Disable();
		}
		else
		{
			Enable();
		}
	}

	public static void Enable()
	{
		enabled = true;
	}

	public static void Disable()
	{
		enabled = false;
	}
}
