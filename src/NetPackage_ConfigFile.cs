/*
 * Delivers a named file's raw bytes to the receiver's ConfigFileReceived callback; Process runs
 * even when no world exists.
 */
using System.IO;

public class NetPackage_ConfigFile : Package
{

	public NetPackage_ConfigFile()
	{
	}


	public NetPackage_ConfigFile(string _name, byte[] _data)
	{
		this.name = _name;
		this.data = _data;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.ConfigFile;
	}


	public override void Read(BinaryReader _reader)
	{
		this.name = _reader.ReadString();
		// The byte count is the 32-bit prefix that Write emits, and ReadBytes takes exactly that
		// many bytes.
		int count = _reader.ReadInt32();
		this.data = _reader.ReadBytes(count);
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.name);
		_writer.Write(this.data.Length);
		_writer.Write(this.data);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.ConfigFileReceived(this.name, this.data);
	}


	public override int GetEstimatedPackageSize()
	{
		// Counts two bytes per name character plus the payload; for example, a 10-character name
		// with 100 bytes gives 120.
		return this.name.Length * 2 + this.data.Length;
	}


	private string name;


	private byte[] data;
}
