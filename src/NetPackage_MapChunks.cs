using System.Collections.Generic;
using System.IO;

// The map colours of chunks, by chunk key: 256 colours (one per block column) each.
public class NetPackage_MapChunks : Package
{
	private List<long> chunkKeys = new List<long>();
	private List<ushort[]> mapColors = new List<ushort[]>();

	public NetPackage_MapChunks()
	{
	}

	public override PackageType GetPackageType()
	{
		return PackageType.MapChunks;
	}

	public override void Read(BinaryReader _reader)
	{
		this.chunkKeys.Clear();
		this.mapColors.Clear();
		int count = _reader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			this.chunkKeys.Add(_reader.ReadInt64());
			ushort[] colors = new ushort[256];
			for (int j = 0; j < colors.Length; j++)
			{
				colors[j] = _reader.ReadUInt16();
			}
			this.mapColors.Add(colors);
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.chunkKeys.Count);
		for (int i = 0; i < this.chunkKeys.Count; i++)
		{
			_writer.Write(this.chunkKeys[i]);
			for (int j = 0; j < this.mapColors[i].Length; j++)
			{
				_writer.Write(this.mapColors[i][j]);
			}
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// The map's data (the players' map databases) is not in this build, so the colours are not kept.
	}

	public override int GetEstimatedPackageSize()
	{
		return 4 + this.chunkKeys.Count * 520;
	}
}
