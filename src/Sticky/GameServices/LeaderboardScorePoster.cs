using System;
using UnityEngine;

namespace Sticky.GameServices
{
	/// <summary>
	/// Posts a score to each poster the leaderboard's group maps it to, under that poster's own id.
	/// </summary>
	public static class LeaderboardScorePoster
	{
		public static void PostScore(long score, string leaderboardId)
		{
			LeaderboardGroup group = LeaderboardConfiguration.GetGroup(leaderboardId);
			if (group == null)
			{
				Debug.LogError("No leaderboard configured with id " + leaderboardId);
				return;
			}
			foreach (LeaderboardMappedType mapped in group.ImplementationGroups)
			{
				ILeaderboardScoreReporter reporter = (ILeaderboardScoreReporter)Activator.CreateInstance(mapped.ScorePosterType);
				reporter.Post(score, mapped.Id, success => Debug.Log("Leaderboard " + mapped.Id + " score " + score + (success ? " posted" : " not posted")));
			}
		}
	}
}
