// Stand-in for the UI plug-in: NGUIText, its text settings.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified
	}
}
