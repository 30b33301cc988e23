using System.Collections.Generic;

/// <summary>
/// Random picks from collections and Contains. In the global namespace, since files call them
/// without importing SLinq.
/// </summary>
public static class Collections
{
	public static bool Contains<T>(this IEnumerable<T> source, T value)
	{
		foreach (T item in source)
		{
			if (EqualityComparer<T>.Default.Equals(item, value)) { return true; }
		}
		return false;
	}

	/// <summary>
	/// Default when the sequence is empty.
	/// </summary>
	public static T Random<T>(this IEnumerable<T> source)
	{
		List<T> items = new List<T>(source);
		return items.Count == 0 ? default(T) : items[UnityEngine.Random.Range(0, items.Count)];
	}

	public static T PickRandomAndRemove<T>(List<T> list)
	{
		int index = UnityEngine.Random.Range(0, list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}
}
