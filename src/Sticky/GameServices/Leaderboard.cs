/*
 * Pages through a server leaderboard. The constructor builds the query parameters and fetches page
 * one; Web.Invoke calls "score/leaderboard" with GET, and ReceivedData turns the reply into a
 * LeaderboardPage, the player's own entry and a page count. Paging and time-type changes go
 * through TryDownload, which starts a request only when none is running and otherwise marks the
 * leaderboard dirty, so ReceivedData fetches again with the latest parameters before raising
 * OnLoaded. Status tells callers whether the current page is loading, ready or failed. The classes
 * after Leaderboard are the JSON shapes of the reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static JSON;

namespace Sticky.GameServices
{
	public class Leaderboard
	{
		private readonly Dictionary<TimeType, string> TIMETYPE_TO_SERVER = new Dictionary<TimeType, string>() { { TimeType.AllTime , "alltime"}, {TimeType.Weekly, "weekly" }, {TimeType.Monthly, "monthly"} };
		/// <summary>
		/// Starts with an empty handler, so it can be raised without a null check.
		/// </summary>
		public event Action OnLoaded = () => { };
		public int entriesPerPage;
		private Dictionary<string, string> loadParameters;
		private bool dirty;


		/// <summary>
		/// Starts the first request before returning; no separate load call is needed.
		/// </summary>
		public Leaderboard(string leaderboardId, int entriesPerPage, string currentUserId, bool connectionsOnly = false, TimeType age = TimeType.AllTime)
		{
			this.entriesPerPage = entriesPerPage;
			currentPageNumber = 1;

			loadParameters = new Dictionary<string, string>();
			loadParameters["leaderboard_id"] = leaderboardId;
			loadParameters["limit"] = entriesPerPage.ToString();
			loadParameters["type"] = TIMETYPE_TO_SERVER[age];

			// User-specific parameters are added only for an id that parses as a non-negative int:
			// "42" adds them, while "", "abc" or "-1" leaves them out.
			if (IsValidUserId(currentUserId))
			{
				loadParameters["user_id"] = currentUserId;
				loadParameters["connections"] = connectionsOnly.ToString().ToLower();
				loadParameters["player_score"] = true.ToString().ToLower();
			}

			DownloadPage();
		}

		public Status status { get; private set; }
		public WebError error { get; private set; }
		public LeaderboardPage currentPage { get; private set; }
		public int currentPageNumber { get; private set; }
		public int totalPages { get; private set; }
		public bool hasNextPage { get { return currentPageNumber < totalPages; } }
		public bool hasPrevPage { get { return currentPageNumber > 1; } }
		public LeaderboardEntry playerEntry { get; private set; }

		public void DownloadPage()
		{
			status = Status.Loading;
			currentPage = null;
			System.GC.Collect();
			// Page numbers start at 1: with 20 entries per page, page 3 gives offset (3 - 1) * 20
			// = 40.
			int offset = (currentPageNumber - 1) * entriesPerPage;
			loadParameters["offset"] = offset.ToString();

			LoadLeaderboard(loadParameters, ReceivedData);
		}

		private void LoadLeaderboard(Dictionary<string, string> parameters, Action<WebError, LeaderboardData> callback)
		{
			Web.Invoke<LeaderboardData>("score/leaderboard", parameters, callback, Web.RequestMethod.GET);
		}

		private void ReceivedData(WebError error, LeaderboardData data)
		{
			if (!error)
			{
				currentPage = new LeaderboardPage(data.Scores);
				playerEntry = data.PlayerScore;
				// Rounds up so a partial last page counts: 45 total at 20 per page gives
				// ceil(2.25) = 3 pages.
				totalPages = Mathf.CeilToInt(data.CollectionInfo.Total / (float)entriesPerPage);
				status = Status.Ready;
			}
			else
			{
				SetError(error);
			}

			// Found calls to change it while we were still finishing the request. Download again to get the latest parameters.
			if (dirty)
			{
				dirty = false;
				DownloadPage();
			}
			else
			{
				OnLoaded();
			}
		}

		public void ResetPageNumber()
		{
			currentPageNumber = 1;
			TryDownload();
		}

		/// <summary>
		/// On the last page the number stays the same, but the page is still requested again.
		/// </summary>
		public void NextPage()
		{
			if (hasNextPage)
			{
				++currentPageNumber;
			}

			TryDownload();
		}

		public void PreviousPage()
		{
			if (hasPrevPage)
			{
				--currentPageNumber;
			}
			TryDownload();
		}

		public void SetTimeType(TimeType age)
		{
			loadParameters["type"] = TIMETYPE_TO_SERVER[age];
			TryDownload();
		}

		/// <summary>
		/// Never runs two requests at once; a change made while loading is applied by the refetch
		/// in ReceivedData.
		/// </summary>
		private void TryDownload()
		{
			if (status != Status.Loading)
				DownloadPage();
			else dirty = true;
		}

		private bool IsValidUserId(string currentUserId)
		{
			int userId;
			bool convertSuccess = int.TryParse(currentUserId, out userId);

			return convertSuccess && userId >= 0;
		}

		private void SetError(WebError error, string textParam = "")
		{
			status = Status.Error;
			this.error = error;
		}

		/// <summary>
		/// Static shortcut that hands the score to LeaderboardScorePoster and uses no instance
		/// state.
		/// </summary>
		public static void Post(long score, string leaderboardId)
		{
			LeaderboardScorePoster.PostScore(score, leaderboardId);
		}

		public enum Status
		{
			Loading,
			Ready,
			Error
		}

		public enum TimeType
		{
			AllTime,
			Weekly,
			Monthly
		}
	}

	public class LeaderboardCollectionInfo
	{
		[JsonName("total")]
		public int Total;
	}

	public class LeaderboardData
	{
		[JsonName("scores")]
		public LeaderboardEntry[] Scores;
		[JsonName("player_score")]
		public LeaderboardEntry PlayerScore;

		[JsonName("collection_info")]
		public LeaderboardCollectionInfo CollectionInfo;
	}

	public class LeaderboardEntry
	{
		[JsonName("id")]
		public string Id;

		[JsonName("score")]
		public int Score;

		[JsonName("rank")]
		public int Rank;

		[JsonName("player")]
		public UserData.SocialUser User;
	}
}
