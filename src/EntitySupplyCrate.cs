using UnityEngine;

/// <summary>
/// A crate of supplies dropped from the air: it comes down till it stands on the ground (it waits where no
/// chunk is loaded below it).
/// </summary>
public class EntitySupplyCrate : Entity2
{
	public override void OnUpdateLive()
	{
		Vector3 next = this.position + new Vector3(0f, -0.5f, 0f);
		Vector3i below = World.worldToBlockPos(next);
		if (this.isEntityRemote || below.y < 0 || this.world.GetChunkFromWorldPos(below) == null)
		{
			return;
		}
		this.SetPosition((this.world.GetBlock(below).type == 0) ? next : new Vector3(next.x, below.y + 1, next.z));
	}
}
