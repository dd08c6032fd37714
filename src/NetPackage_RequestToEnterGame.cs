/*
 * Asks the receiver to admit a client to the game, passing the client id and player name in that
 * order to RequestToEnterGame. Process does not check for a world.
 */
using System.IO;
using UnityEngine;

public class NetPackage_RequestToEnterGame : Package
{

	public NetPackage_RequestToEnterGame()
	{
	}


	public NetPackage_RequestToEnterGame(int _clientId, string _name)
	{
		this.clientId = _clientId;
		this.playerName = _name;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.RequestToEnterGame;
	}


	public override void Read(BinaryReader _reader)
	{
		this.clientId = _reader.ReadInt32();
		// The name is a length-prefixed BinaryWriter string, so Write needs a non-null name.
		this.playerName = _reader.ReadString();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.clientId);
		_writer.Write(this.playerName);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToEnterGame(this.clientId, this.playerName);
	}


	public override int GetEstimatedPackageSize()
	{
		return 20;
	}


	private int clientId;


	private string playerName;
}
