/*
 * Creates on the receiver an entity the sender already has, under the sender's id. An id the world
 * already holds is ignored, so a repeated package makes no duplicate. A package for the receiver's
 * own player goes to the game manager as its local player instead of into the world.
 */
using System.IO;
using UnityEngine;

// An entity the server made: its class, id and place; the client makes it too.
public class NetPackage_EntitySpawn : Package
{
	private int entityClass;
	private int entityId;
	private Vector3 pos;
	private Vector3 rot;

	// The receiving client's own player, which it makes its local player.
	public bool ownPlayer;

	public NetPackage_EntitySpawn()
	{
	}

	/// <summary>
	/// Copies the class, id, position and rotation; ownPlayer stays false unless it is set
	/// afterwards.
	/// </summary>
	public NetPackage_EntitySpawn(Entity2 _entity)
	{
		this.entityClass = _entity.entityClass;
		this.entityId = _entity.entityId;
		this.pos = _entity.position;
		this.rot = _entity.rotation;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntitySpawn;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityClass = _reader.ReadInt32();
		this.entityId = _reader.ReadInt32();
		this.pos = VectorIO.ReadVector3(_reader);
		this.rot = VectorIO.ReadVector3(_reader);
		this.ownPlayer = _reader.ReadBoolean();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityClass);
		_writer.Write(this.entityId);
		VectorIO.Write(_writer, this.pos);
		VectorIO.Write(_writer, this.rot);
		_writer.Write(this.ownPlayer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null || _world.GetEntity(this.entityId) != null)
		{
			return;
		}
		Entity2 entity = EntityFactory.CreateEntity(this.entityClass, this.ownPlayer ? typeof(EntityPlayerLocal) : null, this.pos, this.rot);
		entity.entityId = this.entityId;
		if (this.ownPlayer)
		{
			// The cast relies on CreateEntity having made an EntityPlayerLocal from the type
			// passed to it when ownPlayer is set.
			_world.GetGameManager().spawnLocalPlayer((EntityPlayerLocal)entity);
			return;
		}
		_world.SpawnEntityInWorld(entity, true);
	}

	public override int GetEstimatedPackageSize()
	{
		return 32;
	}
}
