/*
 * Leaderboard score reporter that posts nothing and immediately tells the callback it failed.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public class GameCenterLeaderboardScoreReporter : ILeaderboardScoreReporter
	{
		public void Post(long score, string leaderboardId, Action<bool> callback)
		{
			callback(false);
		}
	}
}
