using System.Diagnostics;

// A stopwatch that runs from the moment it is made.
public class MicroStopwatch : Stopwatch
{
	public MicroStopwatch()
	{
		this.Start();
	}

	public void ResetAndRestart()
	{
		this.Restart();
	}
}
