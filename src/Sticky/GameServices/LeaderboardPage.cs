/*
 * Read-only view of one page of leaderboard entries, offering indexing, a count, enumeration and
 * the list of ranks shown on the page.
 */
using System.Collections;
using System.Collections.Generic;

namespace Sticky.GameServices
{
	public class LeaderboardPage : IEnumerable<LeaderboardEntry>
	{
		readonly LeaderboardEntry[] entries;
		List<int> visibleRanks = new List<int>();

		public LeaderboardPage(LeaderboardEntry[] entries)
		{
			this.entries = entries;
		}

		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator(); }

		public int[] VisibleRanks
		{
			get
			{
				// The rank list is rebuilt only when its length differs from the entry count, so
				// it is filled on the first read; every read then returns a new array copied from
				// the list.
				if (visibleRanks.Count != entries.Length)
				{
					visibleRanks.Clear();

					for (int i = 0; i < entries.Length; ++i)
					{
						visibleRanks.Add(entries[i].Rank);
					}
				}

				return visibleRanks.ToArray();
			}
		}

		public LeaderboardEntry this[int key] { get { return entries[key]; } }
		public int count { get { return entries.Length; } }

		public IEnumerator<LeaderboardEntry> GetEnumerator ()
		{
			return ((IEnumerable<LeaderboardEntry>)entries).GetEnumerator();
		}
	}
}
