/*
 * Holds one process-wide social platform: the first non-null value given to SetPlatform is kept
 * for good, and GetPlatform on any instance returns it, or null until then.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public class GameCenterPlatformProvider : IPlatformProvider
	{
		private static ISocialPlatform platform = null;

		public ISocialPlatform GetPlatform()
		{
			return platform;
		}

		public static void SetPlatform(ISocialPlatform platform)
		{
			if (GameCenterPlatformProvider.platform == null)
			{
				GameCenterPlatformProvider.platform = platform;
			}
		}
	}
}
