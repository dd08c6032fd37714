/*
 * Ships a serialized snapshot of a GameStats object. On receipt it loads the snapshot into
 * GameStats.Instance and only then calls the game state manager's OnUpdateTick, so the tick sees
 * the new values.
 */
using System.IO;

public class NetPackage_GameStats : Package
{

	public NetPackage_GameStats()
	{
	}


	public NetPackage_GameStats(GameStats _gs)
	{
		MemoryStream memoryStream = new MemoryStream();
		_gs.Write(new BinaryWriter(memoryStream));
		this.data = memoryStream.ToArray();
	}


	public override PackageType GetPackageType()
	{
		return PackageType.GameStats;
	}


	public override void Read(BinaryReader _reader)
	{
		// The length is a signed 16-bit prefix, so a snapshot must stay below 32768 bytes to
		// round-trip.
		int count = (int)_reader.ReadInt16();
		this.data = _reader.ReadBytes(count);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((short)this.data.Length);
		_writer.Write(this.data, 0, this.data.Length);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		GameStats.Instance.Read(new BinaryReader(new MemoryStream(this.data)));
		_netConnectionCallback.GetGameStateManager().OnUpdateTick();
	}


	public override int GetEstimatedPackageSize()
	{
		return 60;
	}


	private byte[] data;
}
