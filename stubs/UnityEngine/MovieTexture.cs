// Stand-in for the engine: a video as a texture; no video is decoded, so it holds what is set.
namespace UnityEngine
{
	public class MovieTexture : Texture
	{
		public bool loop;

		public void Play()
		{
		}
	}
}
