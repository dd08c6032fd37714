// Stand-in for the engine: the scene's fog; it keeps what is set.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color fogColor = Color.gray;

		public static float fogDensity;

		public static float fogStartDistance;

		public static float fogEndDistance;
	}
}
