using System.Collections.Generic;

public static class EnumerableExtensions
{
	/// <summary>
	/// The items in a random order (UnityEngine.Random, so seedable); the source is left as it was.
	/// </summary>
	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
	{
		var items = new List<T>(source);
		for (int i = items.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = items[i];
			items[i] = items[j];
			items[j] = swap;
		}
		return items;
	}
}
