// Stand-in for the UI plug-in: UITexture, an image drawn from a texture.
public class UITexture : UIBasicSprite
{
}
