/// <summary>
/// Adds two block positions and a block tag to ray hit info; Clear and CopyFrom handle the
/// positions after the base class does its part.
/// </summary>
public class WorldRayHitInfoExt : WorldRayHitInfo
{
	public override void Clear()
	{
		base.Clear();
		this.blockPosOutside = Vector3i.zero;
		this.blockPosInside = Vector3i.zero;
	}

	public override void CopyFrom(WorldRayHitInfo _other)
	{
		base.CopyFrom(_other);
		if (_other is WorldRayHitInfoExt)
		{
			WorldRayHitInfoExt worldRayHitInfoExt = (WorldRayHitInfoExt)_other;
			this.blockPosOutside = worldRayHitInfoExt.blockPosOutside;
			this.blockPosInside = worldRayHitInfoExt.blockPosInside;
			return;
		}
		// A plain WorldRayHitInfo source carries no positions, so both are zeroed rather than kept
		// from an earlier hit.
		this.blockPosOutside = Vector3i.zero;
		this.blockPosInside = Vector3i.zero;
	}

	public Vector3i blockPosOutside;

	public Vector3i blockPosInside;

	public BlockTags blockTag;
}
