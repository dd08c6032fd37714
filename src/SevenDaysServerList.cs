using System;

// The public server list, fetched from Steam's server browser; without Steam sign-in it stays empty.
public class SevenDaysServerList : IDisposable
{
	public bool isRefreshing;

	/// <summary>
	/// Steam never answers without sign-in, so the refresh stays pending.
	/// </summary>
	public void RefreshList()
	{
		this.isRefreshing = true;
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
