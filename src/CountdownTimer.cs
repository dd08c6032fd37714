/*
 * Reports expiry once the inherited stopwatch's elapsed milliseconds exceed a duration given in
 * seconds.
 */
using UnityEngine;

public class CountdownTimer : MicroStopwatch
{
	private int durationMs;
	public CountdownTimer(float _seconds)
	{
		this.durationMs = (int)(_seconds * 1000f);
	}
	public bool HasPassed()
	{
		return base.ElapsedMilliseconds > (long)this.durationMs;
	}
}
