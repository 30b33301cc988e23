/*
 * Posts a score through the platform found by GooglePlayPlatformProvider, but only when that
 * platform exists and its local user is authenticated; otherwise the callback gets false at once.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

namespace Sticky.GameServices
{
	public class GooglePlayGameServicesLeaderboardScoreReporter : ILeaderboardScoreReporter
	{
		private IPlatformProvider platformProvider = new GooglePlayPlatformProvider();

		public void Post(long score, string leaderboardId, Action<bool> callback)
		{
			ISocialPlatform platform = platformProvider.GetPlatform();

			if (platform != null && platform.localUser.authenticated)
			{
				platform.ReportScore(score, leaderboardId, (bool success) => {
					callback(success);
				});
			}
			else callback(false);
		}
	}
}
