// Stand-in for the UI plug-in: UILabel, a text on the screen.
public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	public string text = string.Empty;
	public int fontSize = 16;
	public Effect effectStyle;
	public NGUIText.Alignment alignment;
	public Overflow overflowMethod;
}
