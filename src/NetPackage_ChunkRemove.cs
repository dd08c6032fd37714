/*
 * Tells the receiver to remove one chunk, identified by a 64-bit key written and read as a single
 * Int64, by passing it to RemoveChunk once a world exists.
 */
using System.IO;

public class NetPackage_ChunkRemove : Package
{

	public NetPackage_ChunkRemove()
	{
	}


	public NetPackage_ChunkRemove(long _chunkKey)
	{
		this.chunkKey = _chunkKey;
	}


	public override PackageType GetPackageType()
	{
		return PackageType.ChunkRemove;
	}


	public override void Read(BinaryReader _reader)
	{
		this.chunkKey = _reader.ReadInt64();
	}


	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.chunkKey);
	}


	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// Packets that arrive while no world is loaded are ignored.
		if (_world == null)
		{
			return;
		}
		_netConnectionCallback.RemoveChunk(this.chunkKey);
	}


	public override int GetEstimatedPackageSize()
	{
		return 4;
	}


	private long chunkKey;
}
