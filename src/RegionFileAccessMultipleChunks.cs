using System.Collections.Generic;
using System.IO;

// Keeps 32 x 32 chunks in each region file r.<x>.<z>.ttc of a directory: a table of each chunk's offset and length, then the chunks' bytes.
public class RegionFileAccessMultipleChunks : RegionFileAccessAbstract
{
	private const int cChunksPerSide = 32;

	private const int cTableSize = cChunksPerSide * cChunksPerSide * 8;

	// Every region manager of the process shares the lock, as two may read and write one folder (a save and smoothworld's).
	private static readonly object fileLock = new object();

	private static string regionFile(string _dir, int _chunkX, int _chunkZ)
	{
		return _dir + "/r." + (_chunkX >> 5) + "." + (_chunkZ >> 5) + RegionFileManager.cChunkFileExt;
	}

	private static int tableOffset(int _chunkX, int _chunkZ)
	{
		return ((_chunkX & 31) + (_chunkZ & 31) * cChunksPerSide) * 8;
	}

	public override void ReadDirectory(string _dir, HashSet<long> _chunkKeys)
	{
		if (_dir == null || !Directory.Exists(_dir))
		{
			return;
		}
		lock (RegionFileAccessMultipleChunks.fileLock)
		{
			foreach (string path in Directory.GetFiles(_dir, "r.*" + RegionFileManager.cChunkFileExt))
			{
				string[] parts = Path.GetFileName(path).Split('.');
				int regionX = int.Parse(parts[1]) * cChunksPerSide;
				int regionZ = int.Parse(parts[2]) * cChunksPerSide;
				using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
				{
					for (int i = 0; i < cChunksPerSide * cChunksPerSide; i++)
					{
						br.ReadInt32();
						if (br.ReadInt32() > 0)
						{
							_chunkKeys.Add(WorldChunkCache.MakeChunkKey(regionX + i % cChunksPerSide, regionZ + i / cChunksPerSide));
						}
					}
				}
			}
		}
	}

	public override Stream GetOutputStream(string _dir, int _chunkX, int _chunkZ)
	{
		return new RegionFileChunkStream(this, _dir, _chunkX, _chunkZ);
	}

	// A chunk that outgrew its old place is appended to the file; one that fits is written over it.
	public void Write(string _dir, int _chunkX, int _chunkZ, byte[] _data, int _length)
	{
		lock (RegionFileAccessMultipleChunks.fileLock)
		{
			using (FileStream fs = new FileStream(RegionFileAccessMultipleChunks.regionFile(_dir, _chunkX, _chunkZ), FileMode.OpenOrCreate, FileAccess.ReadWrite))
			{
				if (fs.Length < cTableSize)
				{
					fs.SetLength(cTableSize);
				}
				BinaryReader br = new BinaryReader(fs);
				BinaryWriter bw = new BinaryWriter(fs);
				int entry = RegionFileAccessMultipleChunks.tableOffset(_chunkX, _chunkZ);
				fs.Position = entry;
				int offset = br.ReadInt32();
				if (_length > br.ReadInt32())
				{
					offset = (int)fs.Length;
				}
				fs.Position = offset;
				fs.Write(_data, 0, _length);
				fs.Position = entry;
				bw.Write(offset);
				bw.Write(_length);
			}
		}
	}

	public override Stream GetInputStream(string _dir, int _chunkX, int _chunkZ)
	{
		string path = RegionFileAccessMultipleChunks.regionFile(_dir, _chunkX, _chunkZ);
		lock (RegionFileAccessMultipleChunks.fileLock)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				br.BaseStream.Position = RegionFileAccessMultipleChunks.tableOffset(_chunkX, _chunkZ);
				int offset = br.ReadInt32();
				int length = br.ReadInt32();
				if (length <= 0)
				{
					return null;
				}
				br.BaseStream.Position = offset;
				return new MemoryStream(br.ReadBytes(length));
			}
		}
	}

	public override void Remove(string _dir, int _chunkX, int _chunkZ)
	{
		string path = RegionFileAccessMultipleChunks.regionFile(_dir, _chunkX, _chunkZ);
		lock (RegionFileAccessMultipleChunks.fileLock)
		{
			if (!File.Exists(path))
			{
				return;
			}
			using (BinaryWriter bw = new BinaryWriter(File.OpenWrite(path)))
			{
				bw.BaseStream.Position = RegionFileAccessMultipleChunks.tableOffset(_chunkX, _chunkZ);
				bw.Write(0);
				bw.Write(0);
			}
		}
	}

	// Each call opens and closes its region file, so none stays open.
	public override void Close()
	{
	}
}
