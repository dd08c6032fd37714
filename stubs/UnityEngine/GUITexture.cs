// Stand-in for the engine: a texture drawn flat on the screen; it keeps what is set and draws nothing.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture2D texture;

		public Rect pixelInset;
	}
}
