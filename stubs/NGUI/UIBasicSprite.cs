// Stand-in for the UI plug-in: UIBasicSprite, the base of sprites and textures.
public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}
