using UnityEngine;

/// <summary>
/// Rays through the world's blocks.
/// </summary>
public class Voxel
{
	// What the last ray that hit hit: the block, and the one before it along the ray.
	public static WorldRayHitInfoExt voxelRayHitInfo = new WorldRayHitInfoExt();

	/// <summary>
	/// Walks the ray block by block up to _distance; the first block that is not air is hit, and voxelRayHitInfo
	/// holds it, the point where the ray enters it and the block it enters from.
	/// </summary>
	public static bool Raycast(World _world, Ray _ray, float _distance, int _layerMask, float _sphereRadius)
	{
		Vector3 o = _ray.origin;
		Vector3 d = _ray.direction;
		Vector3i pos = World.worldToBlockPos(o);
		int stepX = (d.x > 0f) ? 1 : -1;
		int stepY = (d.y > 0f) ? 1 : -1;
		int stepZ = (d.z > 0f) ? 1 : -1;
		float deltaX = (d.x != 0f) ? (1f / Mathf.Abs(d.x)) : float.MaxValue;
		float deltaY = (d.y != 0f) ? (1f / Mathf.Abs(d.y)) : float.MaxValue;
		float deltaZ = (d.z != 0f) ? (1f / Mathf.Abs(d.z)) : float.MaxValue;
		float maxX = (d.x != 0f) ? (((d.x > 0f) ? (pos.x + 1 - o.x) : (o.x - pos.x)) * deltaX) : float.MaxValue;
		float maxY = (d.y != 0f) ? (((d.y > 0f) ? (pos.y + 1 - o.y) : (o.y - pos.y)) * deltaY) : float.MaxValue;
		float maxZ = (d.z != 0f) ? (((d.z > 0f) ? (pos.z + 1 - o.z) : (o.z - pos.z)) * deltaZ) : float.MaxValue;
		float t = 0f;
		Vector3i prev = pos;
		while (t <= _distance)
		{
			BlockValue block = _world.GetBlock(pos);
			if (block.type != 0)
			{
				Voxel.voxelRayHitInfo.Clear();
				Voxel.voxelRayHitInfo.hit.blockPos = pos;
				Voxel.voxelRayHitInfo.hit.blockValue = block;
				Voxel.voxelRayHitInfo.hit.pos = o + d * t;
				Voxel.voxelRayHitInfo.blockPosInside = pos;
				Voxel.voxelRayHitInfo.blockPosOutside = prev;
				return true;
			}
			prev = pos;
			if (maxX < maxY && maxX < maxZ)
			{
				pos.x += stepX;
				t = maxX;
				maxX += deltaX;
			}
			else if (maxY < maxZ)
			{
				pos.y += stepY;
				t = maxY;
				maxY += deltaY;
			}
			else
			{
				pos.z += stepZ;
				t = maxZ;
				maxZ += deltaZ;
			}
		}
		return false;
	}
}
