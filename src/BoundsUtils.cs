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
}
