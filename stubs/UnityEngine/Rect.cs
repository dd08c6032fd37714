// Stand-in for the engine: Rect, an axis-aligned rectangle from its corner and size.
namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float _x, float _y, float _width, float _height)
		{
			this.x = _x;
			this.y = _y;
			this.width = _width;
			this.height = _height;
		}

		public float xMin { get { return this.x; } }
		public float yMin { get { return this.y; } }
		public float xMax { get { return this.x + this.width; } }
		public float yMax { get { return this.y + this.height; } }
		public Vector2 min { get { return new Vector2(this.x, this.y); } }
		public Vector2 max { get { return new Vector2(this.x + this.width, this.y + this.height); } }
		public Vector2 center { get { return new Vector2(this.x + this.width / 2f, this.y + this.height / 2f); } }

		// The low edges are inside, the high ones not.
		public bool Contains(Vector2 _point)
		{
			return _point.x >= this.x && _point.x < this.xMax && _point.y >= this.y && _point.y < this.yMax;
		}
	}
}
