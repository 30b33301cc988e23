/*
 * Runs a leaderboard panel: when enabled, it waits one frame, then builds or reuses a global or
 * friends Leaderboard for the current profile and fills the row views once that board reports
 * ready. Both boards are cached until the next enable, and the leaderboard field points at
 * whichever one is shown. OnLeaderboardLoaded reads only that field, so it must be set before a
 * load is handled. Switchable flags publish loading, paging, friend, player-score and time-range
 * state. The public show, age and page methods need leaderboard set, which first happens in the
 * delayed download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Sticky.GameServices;

public class UILeaderboard : MonoBehaviour
{
	[SerializeField] private string leaderboardId;
	[SerializeField] private bool showFriends;
	[SerializeField] private Leaderboard.TimeType defaultAge;

	public Switchable Loading = new Switchable(false);

	public Switchable HasNextPage = new Switchable(true);
	public Switchable HasPreviousPage = new Switchable(true);
	public Switchable HasFriendLeaderboard = new Switchable(true);
	public Switchable DisplayingFriendLeaderboard = new Switchable(true);
	public Switchable HasPlayerScore = new Switchable(true);
	public Switchable DisplayingPlayerScore = new Switchable(true);

	public int LeaderboardEntriesCount { get { return leaderboardEntries.Length; } }
	public Switchable DisplayingAllTimeLeaderboard { get { return displayingAllTime; } set { displayingAllTime.Value = value; } }
	public Switchable DisplayingMonthlyLeaderboard { get { return displayingMonthly; } set { displayingMonthly.Value = value; } }
	public Switchable DisplayingWeeklyLeaderboard { get { return displayingWeekly; } set { displayingWeekly.Value = value; } }

	[SerializeField] private UILeaderboardEntry yourRankEntry;
	[SerializeField] private UILeaderboardEntry[] leaderboardEntries;

	private Leaderboard globalLeaderboard;
	private Leaderboard friendLeaderboard;
	private Leaderboard leaderboard;
	
	private Switchable displayingAllTime = new Switchable(true);
	private Switchable displayingMonthly = new Switchable(false);
	private Switchable displayingWeekly = new Switchable(false);

	private Leaderboard.TimeType age;

	/// <summary>
	/// Read from the current save game each time it is used, so each download sees the profile's
	/// connections as they are then.
	/// </summary>
	private bool hasConnections { get { return InterstellarProfileManager.CurrentSaveGame.Profile.HasConnections; } }

	private void Awake() { age = defaultAge; }

	/// <summary>
	/// Dropping both cached boards makes a re-enable build fresh ones. Stopping by name before
	/// starting keeps at most one delayed download pending.
	/// </summary>
	private void OnEnable()
	{
		Loading.Value = true;
		friendLeaderboard = null;
		globalLeaderboard = null;

		StopCoroutine("DelayedDownloadLeaderboard");
		StartCoroutine("DelayedDownloadLeaderboard");
	}


	private IEnumerator DelayedDownloadLeaderboard()
	{
		yield return null;
		DownloadLeaderboard();
	}

	private void OnDisable()
	{
		StopCoroutine("DelayedDownloadLeaderboard");
	}

    private void DownloadLeaderboard()
	{
		Loading.Value = true;

		HasFriendLeaderboard.Value = hasConnections;
		// Friends are shown only when the profile has connections and showFriends is set;
		// otherwise the global board is used even if friends were requested.
		DisplayingFriendLeaderboard.Value = HasFriendLeaderboard && showFriends;

		if (DisplayingFriendLeaderboard)
		{
			if (friendLeaderboard == null)
			{
				// The page size equals the number of row views, so one page fills the panel.
				friendLeaderboard = new Leaderboard(leaderboardId, leaderboardEntries.Length, InterstellarProfileManager.CurrentSaveGame.Profile.Id, true, age);
				leaderboard = friendLeaderboard;
				friendLeaderboard.OnLoaded += OnLeaderboardLoaded;
			}
			else
			{
				leaderboard = friendLeaderboard;
				// A cached board is redrawn at once, with no new fetch.
				OnLeaderboardLoaded();
			}
		}
		else
		{
			if (globalLeaderboard == null)
			{
				globalLeaderboard = new Leaderboard(leaderboardId, leaderboardEntries.Length, InterstellarProfileManager.CurrentSaveGame.Profile.Id, false, age);
				leaderboard = globalLeaderboard;
				globalLeaderboard.OnLoaded += OnLeaderboardLoaded;
			}
			else
			{
				leaderboard = globalLeaderboard;
				OnLeaderboardLoaded();
			}
		}
	}

	private void OnLeaderboardLoaded()
	{
		// Any other status is ignored, leaving Loading true and the rows unchanged.
		if (leaderboard.status == Leaderboard.Status.Ready)
		{
			HasNextPage.Value = leaderboard.hasNextPage;
			HasPreviousPage.Value = leaderboard.hasPrevPage;
			Loading.Value = false;

			InitEntries();
			InitPlayerEntry();
		}
	}

	private void InitEntries()
	{
		for (int i = 0; i < leaderboardEntries.Length; i++)
		{
			UILeaderboardEntry view = leaderboardEntries[i];
			// Views past the page's count are hidden; with 10 views and 7 entries, views 7 to 9
			// are turned off.
			if (i > leaderboard.currentPage.count - 1)
			{
				view.gameObject.SetActive(false);
			}
			else
			{
				LeaderboardEntry currentEntry = leaderboard.currentPage[i];
				view.gameObject.SetActive(true);
				view.SetProperties(currentEntry.Rank, currentEntry.User.name, currentEntry.Score, currentEntry.User.picture);
			}
		}
	}

	private void InitPlayerEntry()
	{
		bool hasPlayerScore = yourRankEntry != null && leaderboard.playerEntry != null;
		HasPlayerScore.Value = hasPlayerScore;

		if (hasPlayerScore)
		{
			yourRankEntry.SetProperties(leaderboard.playerEntry.Rank, leaderboard.playerEntry.User.name, leaderboard.playerEntry.Score, leaderboard.playerEntry.User.picture);
			// The separate player row shows only when the player's rank is not among the ranks
			// visible on this page.
			DisplayingPlayerScore.Value = !leaderboard.currentPage.VisibleRanks.Contains(leaderboard.playerEntry.Rank);
		}
		else
		{
			// HasPlayerScore is false here, so this hides the player row.
			DisplayingPlayerScore.Value = HasPlayerScore;
		}
	}

	public void ShowFriendsLeaderboard()
	{
		showFriends = true;

		// The first reset acts on the board shown before the switch, and the second acts on the
		// board DownloadLeaderboard just selected.
		leaderboard.ResetPageNumber();
		DownloadLeaderboard();
		leaderboard.ResetPageNumber();
	}

	public void ShowGlobalLeaderboard()
	{
		showFriends = false;

		leaderboard.ResetPageNumber();
		DownloadLeaderboard();
		leaderboard.ResetPageNumber();
	}

	public void ShowAllTimeLeaderboard() { SetLeaderboardAge(Leaderboard.TimeType.AllTime); }
	public void ShowMonthlyLeaderboard() { SetLeaderboardAge(Leaderboard.TimeType.Monthly); }
	public void ShowWeeklyLeaderboard() { SetLeaderboardAge(Leaderboard.TimeType.Weekly); }
	/// <summary>
	/// Paging goes to whichever board is currently shown.
	/// </summary>
	public void PreviousPage() { leaderboard.PreviousPage(); }
	public void NextPage() { leaderboard.NextPage(); }
	
	private void SetLeaderboardAge(Leaderboard.TimeType age)
	{
		this.age = age;

		// The leaderboard shown gets the new time type, and so does the other one cached, which a
		// switch redraws; age is also kept for leaderboards built later.
		leaderboard.ResetPageNumber();
		leaderboard.SetTimeType(age);
		Leaderboard other = leaderboard == friendLeaderboard ? globalLeaderboard : friendLeaderboard;
		if (other != null)
		{
			other.SetTimeType(age);
		}

		// For these three time types, exactly one flag ends up true.
		displayingAllTime.Value = age == Leaderboard.TimeType.AllTime;
		displayingMonthly.Value = age == Leaderboard.TimeType.Monthly;
		displayingWeekly.Value = age == Leaderboard.TimeType.Weekly;
	}
}
