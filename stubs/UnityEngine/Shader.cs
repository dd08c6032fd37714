// Stand-in for the engine: shaders, found by name, and their global values; nothing is drawn, so the values are not kept.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string _name)
		{
			Shader shader = new Shader();
			shader.name = _name;
			return shader;
		}

		public static void SetGlobalMatrix(string _name, Matrix4x4 _value)
		{
		}

		public static void SetGlobalColor(string _name, Color _value)
		{
		}

		public static void SetGlobalVector(string _name, Vector4 _value)
		{
		}

		public static void SetGlobalFloat(string _name, float _value)
		{
		}
	}
}
