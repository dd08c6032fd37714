using System;

// The public server list, fetched from Steam's server browser; without Steam sign-in it stays empty.
public class SevenDaysServerList : IDisposable
{
	public bool isRefreshing;

	public void RefreshList()
	{
		Log.Out("Server list: Steam is not signed in, no servers to list");
	}

	public void Cleanup()
	{
		this.isRefreshing = false;
	}

	public void Dispose()
	{
	}
}
