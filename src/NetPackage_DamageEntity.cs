/*
 * Applies damage sent over the network: Process finds the entity by id and calls its DamageEntity
 * with a DamageSource built from the type and direction. It does nothing when there is no world or
 * no such entity.
 */
using System.IO;
using UnityEngine;

// Damage dealt to an entity: what kind, from which direction and how much.
public class NetPackage_DamageEntity : Package
{
	private int entityId;
	private EnumDamageSourceType damageSourceType;
	private Vector3 direction;
	private int strength;

	public NetPackage_DamageEntity()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.DamageEntity;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		// The source type travels as one byte, so only enum values from 0 to 255 survive the trip.
		this.damageSourceType = (EnumDamageSourceType)_reader.ReadByte();
		this.direction = VectorIO.ReadVector3(_reader);
		this.strength = _reader.ReadInt32();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write((byte)this.damageSourceType);
		VectorIO.Write(_writer, this.direction);
		_writer.Write(this.strength);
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
			entity.DamageEntity(new DamageSource(this.damageSourceType, this.direction), this.strength);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// 4 bytes of id, 1 of type, 12 for the direction's three floats and 4 of strength make 21.
		return 21;
	}
}
