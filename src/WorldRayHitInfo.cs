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
}
