// Stand-in for the UI plug-in: UISlider, a progress bar that the player drags.
public class UISlider : UIProgressBar
{
}
