/*
 * Contract for posting a score to a named leaderboard, with success passed to a callback.
 */
using System;
namespace Sticky.GameServices
{
	public interface ILeaderboardScoreReporter
	{
		void Post(long score, string leaderboardId, Action<bool> callback);
	}
}
