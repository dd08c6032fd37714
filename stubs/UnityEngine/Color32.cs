// Stand-in for the engine: Color32, an RGBA colour with byte channels.
namespace UnityEngine
{
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte _r, byte _g, byte _b, byte _a)
		{
			this.r = _r;
			this.g = _g;
			this.b = _b;
			this.a = _a;
		}

		public static implicit operator Color32(Color _c)
		{
			return new Color32(Color32.toByte(_c.r), Color32.toByte(_c.g), Color32.toByte(_c.b), Color32.toByte(_c.a));
		}

		public static implicit operator Color(Color32 _c)
		{
			return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f);
		}

		private static byte toByte(float _v)
		{
			return (byte)(Mathf.Clamp01(_v) * 255f + 0.5f);
		}
	}
}
