/*
 * Sets one named stat of a living entity to the sent value. Entities that are not EntityAlive,
 * unknown ids and a missing world are ignored.
 */
using System.IO;

// The new value of one of an entity's stats, by the stat's name.
public class NetPackage_EntityStatChanged : Package
{
	private int entityId;
	private string statName = string.Empty;
	private float value;

	public NetPackage_EntityStatChanged()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityStatChanged;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		// BinaryWriter prefixes the name with its length, so Read and Write stay in step whatever
		// that length is.
		this.statName = _reader.ReadString();
		this.value = _reader.ReadSingle();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.statName);
		_writer.Write(this.value);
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
			entity.Stats.SetValue(this.statName, this.value);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// A rough figure, since the name's length varies.
		return 20;
	}
}
