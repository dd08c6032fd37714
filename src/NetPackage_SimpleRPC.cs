/*
 * Hands an entity id, an RPC type and two flags to the connection callbacks' SimpleRPC, which does
 * the work. The world is not used, so Process runs even when it is null.
 */
using System.IO;

public class NetPackage_SimpleRPC : Package
{
	private int entityId;
	private SimpleRPCType rpcType;
	private bool bExeLocal;
	private bool bOnlyLocal;

	public NetPackage_SimpleRPC()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.SimpleRPC;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.rpcType = (SimpleRPCType)_reader.ReadByte();
		this.bExeLocal = _reader.ReadBoolean();
		this.bOnlyLocal = _reader.ReadBoolean();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		_writer.Write((byte)this.rpcType);
		_writer.Write(this.bExeLocal);
		_writer.Write(this.bOnlyLocal);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_netConnectionCallback.SimpleRPC(this.entityId, this.rpcType, this.bExeLocal, this.bOnlyLocal);
	}

	public override int GetEstimatedPackageSize()
	{
		// 4 bytes of id, 1 for the type and 1 for each flag.
		return 7;
	}
}
