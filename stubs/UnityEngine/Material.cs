// Stand-in for the engine: Material, how a renderer colours what it draws; it keeps its colour and the textures and colours set by name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Vector2 mainTextureScale = new Vector2(1f, 1f);

		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Shader shader;

		public Material()
		{
		}

		public Material(Shader _shader)
		{
			this.shader = _shader;
		}

		public Texture mainTexture
		{
			get { return this.GetTexture("_MainTex"); }
			set { this.SetTexture("_MainTex", value); }
		}

		private Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetTexture(string _name, Texture _texture)
		{
			this.textures[_name] = _texture;
		}

		public Texture GetTexture(string _name)
		{
			Texture t;
			this.textures.TryGetValue(_name, out t);
			return t;
		}

		public void SetColor(string _name, Color _color)
		{
			this.colors[_name] = _color;
		}

		public Color GetColor(string _name)
		{
			Color c;
			this.colors.TryGetValue(_name, out c);
			return c;
		}

		public void SetFloat(string _name, float _value)
		{
		}
	}
}
