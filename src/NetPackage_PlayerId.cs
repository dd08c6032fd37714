/*
 * Tells a client its player id and team number along with its player data file, which Process
 * passes unchanged to the PlayerId callback. Write emits the id, the team and the file in that
 * order, and Read builds a new file.
 */
using System.IO;

public class NetPackage_PlayerId : Package
{

	public NetPackage_PlayerId()
	{
	}


	public NetPackage_PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile)
	{
		this.playerId = _id;
		this.teamNumber = _teamNumber;
		this.playerDataFile = _playerDataFile;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PlayerId;
	}


	public override void Read(BinaryReader _reader)
	{
		this.playerId = _reader.ReadInt32();
		// The team number travels as a signed 16-bit value, so only numbers from -32768 to 32767
		// survive the round trip.
		this.teamNumber = (int)_reader.ReadInt16();
		this.playerDataFile = new PlayerDataFile();
		this.playerDataFile.Read(_reader, uint.MaxValue);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.playerId);
		_writer.Write((short)this.teamNumber);
		this.playerDataFile.Write(_writer);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.PlayerId(this.playerId, this.teamNumber, this.playerDataFile);
	}


	public override int GetEstimatedPackageSize()
	{
		return 40;
	}


	private int playerId;


	private int teamNumber;


	private PlayerDataFile playerDataFile;
}
