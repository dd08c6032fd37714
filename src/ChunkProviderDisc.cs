using System.IO;
using UnityEngine;

// Loads chunks from disc and saves them there, one file per chunk: a game keeps its chunks in its save and starts from the level's own; editing a level writes the level itself.
public class ChunkProviderDisc : IChunkProvider
{
	protected World world;

	protected WorldFileHeader header;

	private string levelName;

	private string gameName;

	private string loadDir;

	private string saveDir;

	public ChunkProviderDisc(WorldFileHeader _header, string _levelName, string _gameName)
	{
		this.header = _header;
		this.levelName = _levelName;
		this.gameName = _gameName;
		this.loadDir = StaticDirectories.GetSaveGameRegionDirDefault(_levelName);
	}

	public virtual bool IsConnected()
	{
		return Directory.Exists(this.loadDir);
	}

	public virtual bool Init(World _world)
	{
		this.world = _world;
		if (_world.IsEditor())
		{
			this.saveDir = GameUtils.GetRelativePath("Data/Worlds") + "/" + this.levelName + "/" + this.gameName;
		}
		else
		{
			this.saveDir = GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/" + this.levelName + "/" + this.gameName + "/Region";
		}
		Directory.CreateDirectory(this.saveDir);
		return true;
	}

	private static string chunkFile(string _dir, int _x, int _z)
	{
		return _dir + "/c." + _x + "." + _z + "." + SaveFileInfo.EXT;
	}

	public virtual void GetChunk(int _x, int _z)
	{
		string path = ChunkProviderDisc.chunkFile(this.saveDir, _x, _z);
		if (!File.Exists(path))
		{
			path = ChunkProviderDisc.chunkFile(this.loadDir, _x, _z);
			if (!File.Exists(path))
			{
				return;
			}
		}
		using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
		{
			if (br.ReadByte() != 116 || br.ReadByte() != 116 || br.ReadByte() != 99 || br.ReadByte() != 0)
			{
				Log.Error("Wrong chunk header in " + path);
				return;
			}
			uint version = br.ReadUInt32();
			Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
			chunk.load(br, version);
			chunk.NeedsRegeneration = true;
			this.world.ChunkCache.AddChunkSync(chunk);
		}
	}

	public virtual bool GetWorldExtent(out Vector3 _minSize, out Vector3 _maxSize)
	{
		_minSize = this.header.extentMin;
		_maxSize = this.header.extentMax;
		return this.header.bHasExtent;
	}

	public void SaveAll()
	{
		foreach (Chunk chunk in this.world.ChunkCache.chunks.Values)
		{
			using (BinaryWriter bw = new BinaryWriter(File.Create(ChunkProviderDisc.chunkFile(this.saveDir, chunk.X, chunk.Z))))
			{
				bw.Write((byte)116);
				bw.Write((byte)116);
				bw.Write((byte)99);
				bw.Write((byte)0);
				bw.Write(Chunk.WORLD_HEADER_VERSION);
				chunk.save(bw);
			}
			chunk.isModified = false;
		}
	}
}
