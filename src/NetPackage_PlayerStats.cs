/*
 * Copies a living entity's health, death count and zombie and player kill counts onto the entity
 * with the same id. All five values are ints, and nothing happens for a missing world, an unknown
 * id or an entity that is not EntityAlive.
 */
using System.IO;

// A player's health and score.
public class NetPackage_PlayerStats : Package
{
	private int entityId;
	private int health;
	private int died;
	private int killedZombies;
	private int killedPlayers;

	public NetPackage_PlayerStats()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.PlayerStats;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.health = _reader.ReadInt32();
		this.died = _reader.ReadInt32();
		this.killedZombies = _reader.ReadInt32();
		this.killedPlayers = _reader.ReadInt32();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.health);
		_writer.Write(this.died);
		_writer.Write(this.killedZombies);
		_writer.Write(this.killedPlayers);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityAlive entity = _world.GetEntity(this.entityId) as EntityAlive;
		if (entity != null)
		{
			// Each value overwrites the receiver's own; nothing is added or compared.
			entity.Health = this.health;
			entity.Died = this.died;
			entity.KilledZombies = this.killedZombies;
			entity.KilledPlayers = this.killedPlayers;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// Five ints of 4 bytes each.
		return 20;
	}
}
