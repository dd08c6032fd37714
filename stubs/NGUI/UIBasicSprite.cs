// Stand-in for the UI plug-in: UIBasicSprite, the base of sprites and textures.
public class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple
	}

	public float fillAmount = 1f;

	public UIBasicSprite.Type type;
}
