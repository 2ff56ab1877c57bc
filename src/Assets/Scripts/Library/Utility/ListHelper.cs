/*
 * Lets a List<T> serve as a first-in first-out queue: Enqueue appends to the end and Dequeue
 * removes from the front.
 */
using System.Collections.Generic;

/// <summary>
/// List をキューとして使うための拡張.
/// </summary>
public static class ListHelper
{
	/// <summary>末尾に追加する.</summary>
	public static void Enqueue<T>(this List<T> list, T item)
	{
		list.Add(item);
	}

	/// <summary>先頭を取り出す. 空の時は既定値.</summary>
	public static T Dequeue<T>(this List<T> list)
	{
		// An empty list gives default(T), which cannot be told apart from a stored default value.
		if (list.Count <= 0)
		{
			return default(T);
		}

		T item = list[0];
		// RemoveAt(0) shifts every remaining element down by one.
		list.RemoveAt(0);
		return item;
	}
}
