using System;

/// <summary>
/// The game's shared random numbers.
/// </summary>
public static class XRandom
{
	private static Random random = new Random();

	/// <summary>
	/// A whole number from _min up to, not including, _max.
	/// </summary>
	public static int Range(int _min, int _max)
	{
		lock (XRandom.random)
		{
			return XRandom.random.Next(_min, _max);
		}
	}
}
