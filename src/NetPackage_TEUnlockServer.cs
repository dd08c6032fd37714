/*
 * Reports block coordinates and a loot entity id to the game manager's TEUnlockServer method. All
 * four values are 32-bit integers, written and read in X, Y, Z, LootEntityId order.
 */
using System.IO;

public class NetPackage_TEUnlockServer : Package
{

	public NetPackage_TEUnlockServer()
	{
	}


	public NetPackage_TEUnlockServer(int _x, int _y, int _z, int _lootEntityId)
	{
		this.X = _x;
		this.Y = _y;
		this.Z = _z;
		this.LootEntityId = _lootEntityId;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.TEUnlockServer;
	}


	public override void Read(BinaryReader _reader)
	{
		this.X = _reader.ReadInt32();
		this.Y = _reader.ReadInt32();
		this.Z = _reader.ReadInt32();
		this.LootEntityId = _reader.ReadInt32();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.X);
		_writer.Write(this.Y);
		_writer.Write(this.Z);
		_writer.Write(this.LootEntityId);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// Process expects a world to be present, because _world is used directly to reach the game
		// manager.
		_world.GetGameManager().TEUnlockServer(this.X, this.Y, this.Z, this.LootEntityId);
	}


	public override int GetEstimatedPackageSize()
	{
		return 10;
	}


	public int X;


	public int Y;


	public int Z;


	public int LootEntityId;
}
