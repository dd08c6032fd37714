using System.IO;
using UnityEngine;

// Loads chunks from the region files on disc and saves them there through a RegionFileManager: a game keeps its chunks in its save and starts from the level's own; editing a level writes the level itself.
public class ChunkProviderDisc : IChunkProvider
{
	protected World world;

	protected WorldFileHeader header;

	private string levelName;

	private string gameName;

	private string loadDir;

	private string saveDir;

	private RegionFileManager regionFileManager;

	// The level's static entity spawners (entityspawners.xml in its folder), put into its chunks as they come.
	protected StaticEntitySpawnerDecorator entitySpawnerDecorator;

	private System.Collections.Generic.List<SpawnPoint> spawnPoints = new System.Collections.Generic.List<SpawnPoint>();

	private bool bDecorationsEnabled = true;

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
			this.saveDir = StaticDirectories.GetSaveGameRegionDir();
			// A game saved before (its main.ttw, which GameManager.SaveWorld writes) goes on at its world's time.
			if (File.Exists(StaticDirectories.GetSaveGameDir() + "/main.ttw"))
			{
				this.header.Load(StaticDirectories.GetSaveGameDir() + "/main.ttw");
				_world.gameTime = this.header.worldTime;
			}
		}
		Directory.CreateDirectory(this.saveDir);
		this.regionFileManager = new RegionFileManager(this.loadDir, this.saveDir, 0, true);
		this.entitySpawnerDecorator = new StaticEntitySpawnerDecorator(_world);
		// The boxes of the level's start points, placed in the spawner window.
		SelectionBoxManager.Instance.AddCategory("StartPoint", Color.green, Color.green, Color.green, true, "StartPoint", null);
		this.entitySpawnerDecorator.Load(GameUtils.GetRelativePath("Data/Worlds"), this.levelName);
		return true;
	}

	// A chunk that was saved is finished: only finished chunks are saved.
	public virtual void GetChunk(int _x, int _z)
	{
		Chunk chunk = this.regionFileManager.GetChunkSync(WorldChunkCache.MakeChunkKey(_x, _z));
		if (chunk != null)
		{
			chunk.NeedsDecoration = false;
			if (this.bDecorationsEnabled)
			{
				this.entitySpawnerDecorator.DecorateChunk(this.world, chunk, this.world.GetRand());
			}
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
		this.regionFileManager.MakePersistent(this.world.ChunkCache, false);
		this.regionFileManager.WaitSaveDone();
		foreach (Chunk chunk in this.world.ChunkCache.chunks.Values)
		{
			chunk.isModified = false;
		}
		if (this.world.IsEditor())
		{
			this.entitySpawnerDecorator.Save(GameUtils.GetRelativePath("Data/Worlds"), this.levelName);
		}
	}

	// The region files keep what changed: the chunk goes to their writer, which saves it if it needs saving.
	public void UnloadChunk(Chunk _chunk)
	{
		this.world.ChunkCache.chunks.Remove(_chunk.Key);
		this.regionFileManager.AddChunkSync(_chunk);
	}

	public StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return this.entitySpawnerDecorator;
	}

	public PrefabDecorator GetDynamicPrefabDecorator()
	{
		return null;
	}

	public System.Collections.Generic.List<SpawnPoint> GetSpawnPointList()
	{
		return this.spawnPoints;
	}

	public bool IsDecorationsEnabled()
	{
		return this.bDecorationsEnabled;
	}

	public void SetDecorationsEnabled(bool _bEnabled)
	{
		this.bDecorationsEnabled = _bEnabled;
	}

	public virtual IBiomeProvider GetBiomeProvider()
	{
		return null;
	}

	public virtual TerrainGenerator GetTerrainGenerator()
	{
		return null;
	}

	/// <summary>
	/// A generated world's map images: TerrainMapGenerator draws the 1024 x 1024 blocks from the
	/// origin (what the generatemap command asks for) into Assets/Test.png and Assets/Test_n.png.
	/// </summary>
	public void GetOverviewMap(Vector2i _startPos, Vector2i _size, System.Action _onDone)
	{
		if (this.GetTerrainGenerator() == null)
		{
			Log.Out("No overview map: world " + this.levelName + " is not generated");
			return;
		}
		new TerrainMapGenerator().GenerateTerrain(this);
		if (_onDone != null)
		{
			_onDone();
		}
	}
}
