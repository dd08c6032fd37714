/*
 * Carries one chunk with its cluster index; on the receiving side Process adds the chunk to that
 * cluster of its world, and does nothing when there is no world.
 */
using System.IO;

// A whole chunk, with the index of the chunk cluster it belongs to.
public class NetPackage_Chunk : Package
{
	private int clrIdx;
	private Chunk chunk;

	public NetPackage_Chunk()
	{
	}

	public NetPackage_Chunk(Chunk _chunk)
	{
		this.clrIdx = _chunk.ClrIdx;
		this.chunk = _chunk;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.Chunk;
	}

	public override void Read(BinaryReader _reader)
	{
		// The index is sent as a ushort, so only values from 0 to 65535 come back as they were
		// written.
		this.clrIdx = _reader.ReadUInt16();
		this.chunk = new Chunk();
		this.chunk.load(_reader, Chunk.WORLD_HEADER_VERSION);
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((ushort)this.clrIdx);
		this.chunk.save(_writer);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		_world.ChunkClusters[this.clrIdx].AddChunkSync(this.chunk);
	}

	public override int GetEstimatedPackageSize()
	{
		return 20000;
	}
}
