using System.IO;

// Where a player's map is centred, in blocks, so that the server can send the map around it.
public class NetPackage_MapPosition : Package
{
	private int entityId;
	private Vector2i pos;

	public NetPackage_MapPosition()
	{
	}

	public NetPackage_MapPosition(int _entityId, Vector2i _pos)
	{
		this.entityId = _entityId;
		this.pos = _pos;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.MapPosition;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.pos = new Vector2i(_reader.ReadInt32(), _reader.ReadInt32());
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write(this.pos.x);
		_writer.Write(this.pos.y);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// The map's data (the players' map databases) is not in this build, so there is nothing to send back.
	}

	public override int GetEstimatedPackageSize()
	{
		return 12;
	}
}
