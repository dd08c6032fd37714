/*
 * Sets an entity's Motion to the sent vector. The constructor reads it from an entity on the
 * sending side, and Process writes it to the entity with the same id, if the receiver has a world
 * and that entity.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityVelocity : Package
{
	private int entityId;
	private Vector3 motion;

	public NetPackage_EntityVelocity()
	{
	}

	public NetPackage_EntityVelocity(Entity2 _entity)
	{
		this.entityId = _entity.entityId;
		this.motion = _entity.Motion;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityVelocity;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.motion = VectorIO.ReadVector3(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.motion);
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
			entity.Motion = this.motion;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// 4 bytes of id and three 4-byte floats.
		return 16;
	}
}
