/*
 * Carries kill counts for one entity across the network and, on receipt, hands them to that
 * entity's AddScore. Write and Read must stay in step: a 32-bit entity id followed by three 16-bit
 * values.
 */
using System.IO;
using UnityEngine;

public class NetPackage_AddScore : Package
{

	public NetPackage_AddScore()
	{
	}


	public NetPackage_AddScore(int _entityId, int _zombieKills, int _playerKills, int _otherTeamNumber)
	{
		this.EntityId = _entityId;
		this.ZombieKills = _zombieKills;
		this.PlayerKills = _playerKills;
		this.otherTeamNumber = _otherTeamNumber;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.AddScore;
	}


	public override void Read(BinaryReader _reader)
	{
		this.EntityId = _reader.ReadInt32();
		this.ZombieKills = (int)_reader.ReadInt16();
		this.PlayerKills = (int)_reader.ReadInt16();
		this.otherTeamNumber = (int)_reader.ReadInt16();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.EntityId);
		// Each count travels as a short, so a value above 32767 wraps negative on the receiving
		// side; for example, 40000 arrives as -25536.
		_writer.Write((short)this.ZombieKills);
		_writer.Write((short)this.PlayerKills);
		_writer.Write((short)this.otherTeamNumber);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		// Packets for entities that no longer exist, or that are not EntityAlive, are dropped
		// without effect.
		EntityAlive entityAlive = _world.GetEntity(this.EntityId) as EntityAlive;
		if (entityAlive != null)
		{
			entityAlive.AddScore(0, this.ZombieKills, this.PlayerKills, this.otherTeamNumber);
		}
	}


	public override int GetEstimatedPackageSize()
	{
		return 20;
	}


	public int EntityId;


	public int ZombieKills;


	public int PlayerKills;


	public int otherTeamNumber;
}
