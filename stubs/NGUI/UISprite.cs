// Stand-in for the UI plug-in: UISprite, an image from an atlas, named by its sprite name.
public class UISprite : UIBasicSprite
{
	public string spriteName = string.Empty;
}
