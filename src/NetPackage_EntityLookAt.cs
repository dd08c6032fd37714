/*
 * Turns an entity towards a sent point. Only the yaw changes, taken from the flat direction
 * between the entity and the point.
 */
using System.IO;
using UnityEngine;

// The point an entity turns to look at.
public class NetPackage_EntityLookAt : Package
{
	private int entityId;
	private Vector3 lookAtPos;

	public NetPackage_EntityLookAt()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityLookAt;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.lookAtPos = VectorIO.ReadVector3(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.lookAtPos);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		Entity2 entity = _world.GetEntity(this.entityId);
		if (entity != null)
		{
			// Turns the entity's yaw towards the point.
			Vector3 d = this.lookAtPos - entity.position;
			// Atan2(x, z) measures the angle from +z towards +x: a point straight along +x gives
			// 90 degrees, one along -z gives 180, and any height difference is ignored.
			entity.rotation.y = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 16;
	}
}
