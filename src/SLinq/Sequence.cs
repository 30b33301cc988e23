using System;
using System.Collections;
using System.Collections.Generic;

namespace SLinq
{
	/// <summary>
	/// The studio's own query methods over sequences. Where a file imports both SLinq and
	/// System.Linq, the list overloads here are the more specific match, so calls stay unambiguous.
	/// </summary>
	public static class Sequence
	{
		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			foreach (T item in source)
			{
				if (predicate(item)) { yield return item; }
			}
		}

		public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
		{
			foreach (T item in source)
			{
				yield return selector(item);
			}
		}

		public static IEnumerable<TResult> SelectMany<T, TResult>(this IEnumerable<T> source, Func<T, IEnumerable<TResult>> selector)
		{
			foreach (T item in source)
			{
				foreach (TResult result in selector(item))
				{
					yield return result;
				}
			}
		}

		public static IEnumerable<T> Skip<T>(this IEnumerable<T> source, int count)
		{
			foreach (T item in source)
			{
				if (count-- <= 0) { yield return item; }
			}
		}

		public static IEnumerable<T> Cast<T>(this IEnumerable source)
		{
			foreach (object item in source)
			{
				yield return (T)item;
			}
		}

		/// <summary>
		/// Throws when the sequence is empty.
		/// </summary>
		public static T First<T>(this IEnumerable<T> source)
		{
			foreach (T item in source)
			{
				return item;
			}
			throw new InvalidOperationException("The sequence is empty.");
		}

		public static T First<T>(this IList<T> source)
		{
			if (source.Count == 0) { throw new InvalidOperationException("The sequence is empty."); }
			return source[0];
		}

		public static T FirstOrDefault<T>(this IEnumerable<T> source)
		{
			foreach (T item in source)
			{
				return item;
			}
			return default(T);
		}

		public static bool Any<T>(this IEnumerable<T> source)
		{
			foreach (T item in source)
			{
				return true;
			}
			return false;
		}

		public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			foreach (T item in source)
			{
				if (predicate(item)) { return true; }
			}
			return false;
		}

		public static bool All<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			foreach (T item in source)
			{
				if (!predicate(item)) { return false; }
			}
			return true;
		}

		public static int Count<T>(this IEnumerable<T> source)
		{
			int count = 0;
			foreach (T item in source)
			{
				count++;
			}
			return count;
		}

		/// <summary>
		/// The item with the lowest score; the first of equal scores wins. Default when empty.
		/// </summary>
		public static T Best<T>(this IEnumerable<T> source, Func<T, float> score)
		{
			T best = default(T);
			float bestScore = float.PositiveInfinity;
			foreach (T item in source)
			{
				float itemScore = score(item);
				if (itemScore < bestScore)
				{
					best = item;
					bestScore = itemScore;
				}
			}
			return best;
		}

		/// <summary>
		/// Picks an item with a chance in proportion to its weight; an item of weight zero or less is
		/// never picked. Default when no item has a weight above zero.
		/// </summary>
		public static T WeightedRandom<T>(this IEnumerable<T> source) where T : IWeighted
		{
			List<T> items = new List<T>();
			float total = 0f;
			foreach (T item in source)
			{
				if (item.Weight > 0f)
				{
					items.Add(item);
					total += item.Weight;
				}
			}
			float pick = UnityEngine.Random.value * total;
			foreach (T item in items)
			{
				pick -= item.Weight;
				if (pick < 0f) { return item; }
			}
			return items.Count > 0 ? items[items.Count - 1] : default(T);
		}

		public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
			{
				action(item);
			}
		}

		public static T[] ToArray<T>(this IEnumerable<T> source)
		{
			return new List<T>(source).ToArray();
		}

		public static List<T> ToList<T>(this IEnumerable<T> source)
		{
			return new List<T>(source);
		}

		/// <summary>
		/// Returns the items in a new order; the source is left as it was.
		/// </summary>
		public static IEnumerable<T> Sort<T>(this IEnumerable<T> source, Comparison<T> comparison)
		{
			List<T> sorted = new List<T>(source);
			sorted.Sort(comparison);
			return sorted;
		}
	}
}
