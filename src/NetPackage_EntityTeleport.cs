/*
 * Runs the inherited processing first, then finds the entity by id and zeroes its motion; a
 * missing world or entity is skipped.
 */
using UnityEngine;

// Puts an entity at a new place, at rest.
public class NetPackage_EntityTeleport : NetPackage_EntityPosAndRot
{
	public override PackageType GetPackageType()
	{
		return PackageType.EntityTeleport;
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		base.Process(_world, _netConnectionCallback);
		Entity2 entity = _world == null ? null : _world.GetEntity(this.entityId);
		if (entity != null)
		{
			// Zeroed after the base step, so no earlier velocity carries over.
			entity.Motion = Vector3.zero;
		}
	}
}
