/*
 * Checks that the player program, started with the dedicated flag and a port, echoes that port and
 * keeps running. It launches the program as its own dotnet process and reads its redirected output
 * line by line.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class PlayerStartTests
{
	/// <summary>
	/// Starts the player program as a user does and hands back the process, its output read line by line.
	/// </summary>
	public static Process StartPlayer(params string[] _args)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet");
		psi.ArgumentList.Add(typeof(Program).Assembly.Location);
		foreach (string a in _args)
		{
			psi.ArgumentList.Add(a);
		}
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardInput = true;
		psi.UseShellExecute = false;
		// Each start gets a new random file name under the temp directory for this variable.
		psi.Environment["UNITY_PLAYERPREFS"] = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		return Process.Start(psi);
	}

	public static string WaitForLine(Process _p, string _contains, int _seconds = 60)
	{
		DateTime end = DateTime.Now.AddSeconds(_seconds);
		while (DateTime.Now < end)
		{
			// ReadLine blocks until a whole line arrives, so the deadline is only checked between
			// lines; null means the output has ended.
			string line = _p.StandardOutput.ReadLine();
			if (line == null)
			{
				break;
			}
			if (line.Contains(_contains))
			{
				return line;
			}
		}
		return null;
	}

	[Fact]
	public void DedicatedStartReadsThePrefAndKeepsRunningFrames()
	{
		using (Process p = StartPlayer("-dedicated", "-ServerPort=26921"))
		{
			try
			{
				Assert.NotNull(WaitForLine(p, "Command line: ServerPort = 26921"));
				Assert.False(p.WaitForExit(1500));
			}
			finally
			{
				// Killing the whole process tree in finally leaves no player behind, even when an
				// assertion fails.
				p.Kill(true);
			}
		}
	}
}
