// Stand-in for the engine: Bounds, an axis-aligned box kept as its centre and half size.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Bounds: no constructor, size or public extents; SetMinMax, min or max shape a
	/// box.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center;
		private Vector3 extents;

		public Vector3 min { get { return this.center - this.extents; } set { this.SetMinMax(value, this.max); } }
		public Vector3 max { get { return this.center + this.extents; } set { this.SetMinMax(this.min, value); } }

		public void SetMinMax(Vector3 _min, Vector3 _max)
		{
			this.extents = (_max - _min) * 0.5f;
			this.center = _min + this.extents;
		}

		public bool Contains(Vector3 _point)
		{
			Vector3 vmin = this.min;
			Vector3 vmax = this.max;
			return vmin.x <= _point.x && _point.x <= vmax.x && vmin.y <= _point.y && _point.y <= vmax.y && vmin.z <= _point.z && _point.z <= vmax.z;
		}

		// Touching faces count as intersecting.
		public bool Intersects(Bounds _bounds)
		{
			Vector3 vmin = this.min;
			Vector3 vmax = this.max;
			Vector3 omin = _bounds.min;
			Vector3 omax = _bounds.max;
			return vmin.x <= omax.x && vmax.x >= omin.x && vmin.y <= omax.y && vmax.y >= omin.y && vmin.z <= omax.z && vmax.z >= omin.z;
		}
	}
}
