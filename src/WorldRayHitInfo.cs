using UnityEngine;

// What a ray through the world hit: the cluster, the block and the point.
public class WorldRayHitInfo
{
	public class HitInfoDetails
	{
		public int clrIdx;

		public Vector3i blockPos;

		public BlockValue blockValue;

		public Vector3 pos;
	}

	public WorldRayHitInfo.HitInfoDetails hit = new WorldRayHitInfo.HitInfoDetails();

	// Whether the ray hit a block.
	public bool bHitValid;

	public virtual void Clear()
	{
		this.hit = new WorldRayHitInfo.HitInfoDetails();
	}

	public virtual void CopyFrom(WorldRayHitInfo _other)
	{
		this.hit.clrIdx = _other.hit.clrIdx;
		this.hit.blockPos = _other.hit.blockPos;
		this.hit.blockValue = _other.hit.blockValue;
		this.hit.pos = _other.hit.pos;
	}
}
