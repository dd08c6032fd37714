/*
 * Sets an entity's position and rotation to the sent values outright, unlike the relative package,
 * so it puts a drifted entity back in place. The constructor takes the values from an entity on
 * the sending side.
 */
using System.IO;
using UnityEngine;

// The absolute position and rotation of an entity.
public class NetPackage_EntityPosAndRot : Package
{
	protected int entityId;
	private Vector3 pos;
	private Vector3 rot;

	public NetPackage_EntityPosAndRot()
	{
	}

	public NetPackage_EntityPosAndRot(Entity2 _entity)
	{
		this.entityId = _entity.entityId;
		this.pos = _entity.position;
		this.rot = _entity.rotation;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityPosAndRot;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.pos = VectorIO.ReadVector3(_reader);
		this.rot = VectorIO.ReadVector3(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.pos);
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
			entity.position = this.pos;
			entity.rotation = this.rot;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// 4 bytes of id plus two vectors of three 4-byte floats make 4 + 12 + 12 = 28.
		return 28;
	}
}
