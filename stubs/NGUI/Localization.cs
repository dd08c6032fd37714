// Stand-in for the UI plug-in: Localization; no language file is loaded, so a key stands for its text in the chosen language, the one known.
public static class Localization
{
	public static string language = "English";

	public static string[] knownLanguages
	{
		get { return new string[] { Localization.language }; }
	}

	public static bool Exists(string _key)
	{
		return false;
	}

	public static string Get(string _key)
	{
		return _key;
	}
}
