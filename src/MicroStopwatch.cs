using System.Diagnostics;

// A stopwatch that runs from the moment it is made.
public class MicroStopwatch : Stopwatch
{
	public MicroStopwatch()
	{
		this.Start();
	}

	public long ElapsedMicroseconds
	{
		get { return this.ElapsedTicks * 1000000L / Stopwatch.Frequency; }
	}

	public void ResetAndRestart()
	{
		this.Restart();
	}
}
