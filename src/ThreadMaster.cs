using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Makes the game's named background threads and keeps their names while they run, one for each thread.
/// </summary>
public static class ThreadMaster
{
	private static List<string> threads = new List<string>();

	/// <summary>
	/// The thread is named and background but not started.
	/// </summary>
	public static Thread Create(string _name, ThreadStart _start)
	{
		Thread thread = new Thread(_start);
		thread.Name = _name;
		thread.IsBackground = true;
		lock (ThreadMaster.threads)
		{
			ThreadMaster.threads.Add(_name);
		}
		return thread;
	}

	/// <summary>
	/// A copy of the running threads' names.
	/// </summary>
	public static List<string> ThreadNames
	{
		get
		{
			lock (ThreadMaster.threads)
			{
				return new List<string>(ThreadMaster.threads);
			}
		}
	}

	public static void Remove(string _name)
	{
		lock (ThreadMaster.threads)
		{
			ThreadMaster.threads.Remove(_name);
		}
	}
}
