/*
 * Extension helpers for any sequence: random reordering, an emptiness test, and joining elements'
 * ToString text with ", " separators.
 */
#pragma warning disable 0660, 0661

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal static class IEnumerableExtensions
{
	public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> ie)
	{
		// OrderBy runs lazily, so each enumeration draws new keys and may give a different order.
		return ie.OrderBy(a => XRandom.Range(0, int.MaxValue));
	}

	public static bool IsEmpty<T>(this IEnumerable<T> ie)
	{
		return !ie.Any();
	}

	public static string JoinToString<T>(this IEnumerable<T> ie)
	{
		return String.Join(", ", ie.Select(e => e.ToString()).ToArray());
	}
}
