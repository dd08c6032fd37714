// Stand-in for the engine: Color, an RGBA colour with float channels from 0 to 1.
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public Color(float _r, float _g, float _b, float _a)
		{
			this.r = _r;
			this.g = _g;
			this.b = _b;
			this.a = _a;
		}

		public Color(float _r, float _g, float _b)
		{
			this.r = _r;
			this.g = _g;
			this.b = _b;
			this.a = 1f;
		}

		public float grayscale { get { return 0.299f * this.r + 0.587f * this.g + 0.114f * this.b; } }

		// _t is clamped to 0..1.
		public static Color Lerp(Color _a, Color _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
		}

		public static Color operator +(Color _a, Color _b) { return new Color(_a.r + _b.r, _a.g + _b.g, _a.b + _b.b, _a.a + _b.a); }
		public static Color operator *(Color _a, float _f) { return new Color(_a.r * _f, _a.g * _f, _a.b * _f, _a.a * _f); }
		public static Color operator /(Color _a, float _f) { return new Color(_a.r / _f, _a.g / _f, _a.b / _f, _a.a / _f); }
		/// <summary>
		/// Channels are compared exactly here, unlike Unity, whose == treats two colours as equal
		/// when their distance is below a tiny threshold. Equals below compares exactly in both.
		/// </summary>
		public static bool operator ==(Color _lhs, Color _rhs) { return _lhs.r == _rhs.r && _lhs.g == _rhs.g && _lhs.b == _rhs.b && _lhs.a == _rhs.a; }
		public static bool operator !=(Color _lhs, Color _rhs) { return !(_lhs == _rhs); }

		public override bool Equals(object _other)
		{
			return _other is Color && this == (Color)_other;
		}

		public override int GetHashCode()
		{
			return this.r.GetHashCode() ^ this.g.GetHashCode() << 2 ^ this.b.GetHashCode() >> 2 ^ this.a.GetHashCode() >> 1;
		}
	}
}
