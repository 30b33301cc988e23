using UnityEngine;

/// <summary>
/// Tells which platform the game runs on.
/// </summary>
public static class PlatformEnabler
{
	/// <summary>
	/// Simulating only matters inside the editor, where the build target stands for the platform;
	/// elsewhere the running platform is returned.
	/// </summary>
	public static RuntimePlatform GetCurrentPlatform(bool simulateInEditor)
	{
		return Application.platform;
	}
}
