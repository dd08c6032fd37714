// Stand-in for the engine: what a camera clears the screen to.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1
	}
}
