// Stand-in for the engine: Material, how a renderer colours what it draws; it keeps its colour.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}
}
