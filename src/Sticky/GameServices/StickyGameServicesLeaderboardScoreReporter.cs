/*
 * Posts the current profile's score to the game's own server with a POST to "score/save", then
 * reports the outcome through the stored callback. On success it writes the score and the current
 * time in seconds to PlayerPrefs. The pending callback and score live in instance fields, so a
 * second Post before the first reply replaces them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace Sticky.GameServices
{
	public class StickyGameServicesLeaderboardScoreReporter : ILeaderboardScoreReporter
	{
		private const string CACHED_LEADERBOARD_SCORE_NAME = "CachedLeaderboardPostScore";
		private const string CACHED_LEADERBOARD_TIME_NAME = "CachedLeaderboardPostTime";
		/// <summary>
		/// One day in seconds: 24 * 60 * 60 = 86,400.
		/// </summary>
		private const long MAX_CACHED_TIME_DIFFERENCE = 24 * 60 * 60;
		private const long MIN_CACHED_TIME_DIFFERENCE = 1;

		protected Action<bool> finishedCallback;
		/// <summary>
		/// Seconds since 1970-01-01, counted from local time (DateTime.Now), not UTC.
		/// </summary>
		protected long currentTime
		{
			get
			{
				DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				TimeSpan elapsed = DateTime.Now.Subtract(epoch);
				return Convert.ToInt64(elapsed.TotalSeconds);
			}
		}
		/// <summary>
		/// True when the cached time parses and is more than 1 and less than 86,400 seconds old; a
		/// missing entry reads as "0", which is far outside that window.
		/// </summary>
		protected bool withinPostTime
		{
			get
			{
				long oldTime;
				bool oldTimeParsed = long.TryParse(PlayerPrefs.GetString(CACHED_LEADERBOARD_TIME_NAME, "0"), out oldTime);
				return oldTimeParsed && currentTime - oldTime < MAX_CACHED_TIME_DIFFERENCE && currentTime - oldTime > MIN_CACHED_TIME_DIFFERENCE;
			}
		}

		private Dictionary<string, string> loadParameters;
		private long receivedScore;

		public void Post(long score, string leaderboardId, Action<bool> callback)
		{
			// The callback and score are stored before the id check; for an invalid id nothing is
			// sent and the callback is told the post failed.
			string userId = InterstellarProfileManager.CurrentSaveGame.Profile.Id;
			finishedCallback = callback;
			receivedScore = score;

			if (IsValidUserId(userId))
			{
				loadParameters = new Dictionary<string, string>();
				loadParameters["user_id"] = userId;
				loadParameters["score"] = score.ToString();
				loadParameters["leaderboard_id"] = leaderboardId;
				loadParameters["timestamp"] = currentTime.ToString();

				SendLeaderboardScore(loadParameters);
			}
			else
			{
				callback(false);
			}
		}

		private void SendLeaderboardScore(Dictionary<string, string> parameters)
		{
			Web.Invoke("score/save", parameters, SendCallback, Web.RequestMethod.POST);
		}

		/// <summary>
		/// The score is cached only when the request succeeded, and the callback is told the result
		/// either way.
		/// </summary>
		private void SendCallback(WebError error)
		{
			if (!error)
			{
				CacheScore(receivedScore);
			}
			finishedCallback(!error);
		}

		/// <summary>
		/// Accepts any id that parses as a non-negative long, such as "0" or "123", but not "abc"
		/// or "-5".
		/// </summary>
		private bool IsValidUserId(string currentUserId)
		{
			long userId;
			bool convertSuccess = long.TryParse(currentUserId, out userId);

			return convertSuccess && userId >= 0;
		}

		private bool ShouldPost(long score)
		{
			return !withinPostTime || IsHigherScore(score);
		}

		private bool IsHigherScore(long score)
		{
			// Uses long.Parse, so a cached value that is not a number throws; a missing entry
			// reads as 0.
			long oldScore = long.Parse(PlayerPrefs.GetString(CACHED_LEADERBOARD_SCORE_NAME, "0"));
			return score > oldScore;
		}

		private void CacheScore(long score)
		{
			PlayerPrefs.SetString(CACHED_LEADERBOARD_SCORE_NAME, score.ToString());
			PlayerPrefs.SetString(CACHED_LEADERBOARD_TIME_NAME, currentTime.ToString());
		}
	}
}
