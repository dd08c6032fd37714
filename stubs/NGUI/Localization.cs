// Stand-in for the UI plug-in: Localization; no language file is loaded, so a key stands for its text.
public static class Localization
{
	public static string Get(string _key)
	{
		return _key;
	}
}
