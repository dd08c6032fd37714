/*
 * Moves and turns an entity by the sent amounts, which are added to whatever position and rotation
 * it already has on the receiving side.
 */
using System.IO;
using UnityEngine;

// How far an entity moved and turned since its last position.
public class NetPackage_EntityRelPosAndRot : Package
{
	private int entityId;
	private Vector3 dPos;
	private Vector3 dRot;

	public NetPackage_EntityRelPosAndRot()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityRelPosAndRot;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.dPos = VectorIO.ReadVector3(_reader);
		this.dRot = VectorIO.ReadVector3(_reader);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.dPos);
		VectorIO.Write(_writer, this.dRot);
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
			// Because the deltas are added, each one counts once per package processed: a lost
			// package leaves the entity off by its amount, and processing one twice moves it
			// twice.
			entity.position += this.dPos;
			entity.rotation += this.dRot;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 28;
	}
}
