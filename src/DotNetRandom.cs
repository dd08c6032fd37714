using System;

/// <summary>
/// Throws if lo is greater than hi; equal bounds return lo.
/// </summary>
public class DotNetRandom : IRandom {
	private Random _prng = new Random();
	public int RandomRange(int lo, int hi) {
        // System.Random is [inclusive, exclusive).
		return _prng.Next(lo, hi);
	}
}
