using System.Collections.Generic;

/// <summary>
/// The game's debug log by scope: the console's enablescope switches a scope's debug output on or off.
/// </summary>
public class Logger
{
	public static Logger Main = new Logger();

	private HashSet<string> enabledScopes = new HashSet<string>();

	public void EnableScope(string _scope, bool _enabled)
	{
		lock (this.enabledScopes)
		{
			if (_enabled)
			{
				this.enabledScopes.Add(_scope);
			}
			else
			{
				this.enabledScopes.Remove(_scope);
			}
		}
	}
}
