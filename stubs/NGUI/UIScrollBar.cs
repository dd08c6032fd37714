// Stand-in for the UI plug-in: UIScrollBar, a slider that scrolls a panel.
public class UIScrollBar : UISlider
{
	public float scrollValue
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
