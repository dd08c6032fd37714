/*
 * Sends the reason a player was refused, as one length-prefixed string, to the receiver's
 * PlayerDenied callback. Process does not check _world, so the reason is handled even when it is
 * null.
 */
using System.IO;

public class NetPackage_PlayerDenied : Package
{

	public NetPackage_PlayerDenied()
	{
	}


	public NetPackage_PlayerDenied(string _reason)
	{
		this.Reason = _reason;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.PlayerDenied;
	}


	public override void Read(BinaryReader _reader)
	{
		this.Reason = _reader.ReadString();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.Reason);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.PlayerDenied(this.Reason);
	}


	public override int GetEstimatedPackageSize()
	{
		return 20;
	}


	public string Reason;
}
