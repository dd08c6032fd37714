/*
 * Transfers a client's player data file so the receiver can store it through SavePlayerData. Write
 * emits the client id and then the file, and Read builds a fresh file in the same order.
 */
using System.IO;
using UnityEngine;

public class NetPackage_PlayerData : Package
{

	public NetPackage_PlayerData()
	{
	}


	public NetPackage_PlayerData(int _clientId, EntityPlayer _player)
	{
		this.clientId = _clientId;
		this.playerDataFile = new PlayerDataFile();
		// A null player still yields an empty PlayerDataFile, so Write always has a file to
		// serialize.
		if (_player != null)
		{
			this.playerDataFile.FromPlayer(_player);
		}
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PlayerData;
	}


	public override void Read(BinaryReader _reader)
	{
		this.clientId = _reader.ReadInt32();
		this.playerDataFile = new PlayerDataFile();
		this.playerDataFile.Read(_reader, uint.MaxValue);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.clientId);
		this.playerDataFile.Write(_writer);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.SavePlayerData(this.clientId, this.playerDataFile);
	}


	public override int GetEstimatedPackageSize()
	{
		return 50;
	}


	/// <summary>
	/// These fields are protected so the disconnect package can reuse them along with this
	/// serialization.
	/// </summary>
	protected PlayerDataFile playerDataFile;


	protected int clientId;
}
