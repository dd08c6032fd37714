using System;
using System.Diagnostics;

/// <summary>
/// Times the block it is made for (in a using) and logs how long it took under its name.
/// </summary>
public class Timer : IDisposable
{
	public Timer(string _name)
	{
		this.name = _name;
		this.stopwatch = Stopwatch.StartNew();
	}

	public void Dispose()
	{
		Log.Out(this.name + " took " + this.stopwatch.ElapsedMilliseconds + " ms");
	}

	private string name;

	private Stopwatch stopwatch;
}
