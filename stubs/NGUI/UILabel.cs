// Stand-in for the UI plug-in: UILabel, a text on the screen.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
