using System;

/// <summary>
/// Tells how much memory the game uses.
/// </summary>
public class MemoryTracker
{
	public static MemoryTracker Instance = new MemoryTracker();

	public void Dump()
	{
		Log.Out("Memory used: " + GC.GetTotalMemory(false) / 1048576L + "MB");
	}
}
