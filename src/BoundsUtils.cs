using UnityEngine;

/// <summary>
/// Helpers for making bounds.
/// </summary>
public static class BoundsUtils
{
	public static Bounds FromMinMax(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		Bounds bounds = default(Bounds);
		bounds.SetMinMax(new Vector3(_minX, _minY, _minZ), new Vector3(_maxX, _maxY, _maxZ));
		return bounds;
	}

	public static Bounds BoundsForMinMax(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		return BoundsUtils.FromMinMax(_minX, _minY, _minZ, _maxX, _maxY, _maxZ);
	}

	// A box from the block's corner: its lowest and highest corners.
	public static Bounds fromOriginCube(float _minX, float _minY, float _minZ, float _maxX, float _maxY, float _maxZ)
	{
		return BoundsUtils.FromMinMax(_minX, _minY, _minZ, _maxX, _maxY, _maxZ);
	}

	// The box grown by _x, _y and _z on each side.
	public static Bounds Expand(Bounds _bounds, float _x, float _y, float _z)
	{
		return BoundsUtils.FromMinMax(_bounds.min.x - _x, _bounds.min.y - _y, _bounds.min.z - _z, _bounds.max.x + _x, _bounds.max.y + _y, _bounds.max.z + _z);
	}
}
