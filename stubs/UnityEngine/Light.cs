// Stand-in for the engine: a light; it keeps its kind, colour, range and intensity and lights nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type;

		public Color color = Color.white;

		public float range = 10f;

		public float intensity = 1f;
	}
}
