// Stand-in for the engine: the kinds of light.
namespace UnityEngine
{
	public enum LightType
	{
		Point = 2
	}
}
