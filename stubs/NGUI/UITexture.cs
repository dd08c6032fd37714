// Stand-in for the UI plug-in: UITexture, an image drawn from a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;

	public Material material = new Material();

	public void SetDimensions(int _width, int _height)
	{
		this.width = _width;
		this.height = _height;
	}
}
