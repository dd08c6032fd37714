/*
 * Asks the receiver to spawn a client's player, passing the id, name, class name, skin texture and
 * chunk view dimension straight to the RequestToSpawnPlayer callback. Write and Read handle the
 * fields in the same order: a 32-bit id, three length-prefixed strings, then a 16-bit view
 * dimension.
 */
using System.IO;

public class NetPackage_RequestToSpawnPlayer : Package
{

	public NetPackage_RequestToSpawnPlayer()
	{
	}


	public NetPackage_RequestToSpawnPlayer(int _clientId, string _name, string _className, string _skinTexture, int _chunkViewDim)
	{
		this.clientId = _clientId;
		this.playerName = _name;
		this.className = _className;
		this.skinTexture = _skinTexture;
		this.chunkViewDim = _chunkViewDim;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.RequestToSpawnPlayer;
	}


	public override void Read(BinaryReader _reader)
	{
		this.clientId = _reader.ReadInt32();
		this.playerName = _reader.ReadString();
		this.className = _reader.ReadString();
		this.skinTexture = _reader.ReadString();
		// The view dimension is read as a short and widened to int, so a value sent above 32767
		// arrives negative; for example, 32768 becomes -32768.
		this.chunkViewDim = _reader.ReadInt16();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.clientId);
		_writer.Write(this.playerName);
		_writer.Write(this.className);
		_writer.Write(this.skinTexture);
		_writer.Write((short)this.chunkViewDim);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.RequestToSpawnPlayer(this.clientId, this.playerName, this.className, this.skinTexture, this.chunkViewDim);
	}


	public override int GetEstimatedPackageSize()
	{
		return 50;
	}


	private int clientId;


	private string playerName;


	private string className;


	private string skinTexture;


	private int chunkViewDim;
}
