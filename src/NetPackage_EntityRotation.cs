/*
 * Replaces all three of an entity's angles with the sent rotation and leaves its position alone.
 * An unknown id or a missing world is ignored.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntityRotation : Package
{
	private int entityId;
	private Vector3 rot;

	public NetPackage_EntityRotation()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityRotation;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.rot = VectorIO.ReadVector3(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.rot);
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
			entity.rotation = this.rot;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// 4 bytes of id and the rotation's three 4-byte floats.
		return 16;
	}
}
