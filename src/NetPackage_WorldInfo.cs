/*
 * Sends the game mode, level name, game name and persistent player list to a peer, whose WorldInfo
 * callback receives them unchanged.
 */
using System.IO;

public class NetPackage_WorldInfo : Package
{

	public NetPackage_WorldInfo()
	{
	}


	public NetPackage_WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList)
	{
		this.gameMode = _gameMode;
		this.levelName = _levelName;
		this.gameName = _gameName;
		this.playerList = _playerList;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.WorldInfo;
	}


	public override void Read(BinaryReader _reader)
	{
		// The three strings are read in the order Write emits them, before the player list.
		this.gameMode = _reader.ReadString();
		this.levelName = _reader.ReadString();
		this.gameName = _reader.ReadString();
		this.playerList = PersistentPlayerList.Read(_reader);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.gameMode);
		_writer.Write(this.levelName);
		_writer.Write(this.gameName);
		// A null list is written through WriteEmpty, so the stream always holds a list for
		// PersistentPlayerList.Read to parse.
		if (this.playerList != null)
		{
			this.playerList.Write(_writer);
			return;
		}
		PersistentPlayerList.WriteEmpty(_writer);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.WorldInfo(this.gameMode, this.levelName, this.gameName, this.playerList);
	}


	public override int GetEstimatedPackageSize()
	{
		return 40;
	}


	private string gameMode;


	private string levelName;


	private string gameName;


	private PersistentPlayerList playerList;
}
