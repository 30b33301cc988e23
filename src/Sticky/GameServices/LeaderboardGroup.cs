/*
 * Serializable configuration that groups, under one id, entries that each pair a score reporter
 * type chosen in the inspector with the leaderboard id that reporter posts to.
 */
using System;
using UnityEngine;

namespace Sticky.GameServices
{
	[Serializable]
	public class LeaderboardGroup
	{
		[SerializeField]
		public string Id;
		[SerializeField]
		public LeaderboardMappedType[] ImplementationGroups;
	}

	[Serializable]
	public class LeaderboardMappedType
	{
		[SerializeField]
		private ILeaderboardScorePosterType poster;
		[SerializeField]
		private string id;

		public Type ScorePosterType { get { return poster.SelectedType; } }
		public string Id { get { return id; } }
	}

	[Serializable]
	public class ILeaderboardScorePosterType : SerializedType<ILeaderboardScoreReporter> {}
}
