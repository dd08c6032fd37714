using System.Collections.Generic;

// Keeps the players' chunk observers and sends packages about an entity to the clients whose players are near it.
public class ChunkManager
{
	public class ChunkObserver
	{
		public int entityId;

		// The map of the chunks the player has seen.
		public MapChunkDatabase mapDatabase = new MapChunkDatabase();
	}

	// Players further than this many blocks from an entity do not get its packages.
	private const float cNearbyDistance = 80f;

	private World world;

	private List<ChunkManager.ChunkObserver> observers = new List<ChunkManager.ChunkObserver>();

	// The scene objects of chunks that wait to be used again; this build shows chunks without them.
	private List<ChunkGameObject> freeChunkGameObjects = new List<ChunkGameObject>();

	public ChunkManager(World _world)
	{
		this.world = _world;
	}

	public List<ChunkGameObject> GetFreeChunkGameObjects()
	{
		return this.freeChunkGameObjects;
	}

	// The chunks that are shown: those that have their meshes.
	public int GetDisplayedChunkGameObjectsCount()
	{
		int count = 0;
		List<Chunk> chunks = this.world.ChunkCache.GetChunkArrayCopySync();
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].Meshes != null)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The biomes of the generated world by id; none for a world only read from disc.
	/// </summary>
	public Dictionary<uint, Biome> GetBiomeMap()
	{
		return (BiomeGrid.Instance != null) ? BiomeGrid.Instance.Biomes.GetBiomeMap() : new Dictionary<uint, Biome>();
	}

	public ChunkManager.ChunkObserver AddChunkObserver(int _entityId)
	{
		ChunkManager.ChunkObserver observer = new ChunkManager.ChunkObserver();
		observer.entityId = _entityId;
		this.observers.Add(observer);
		return observer;
	}

	/// <summary>
	/// The server saves and drops every chunk it holds, then loads them again from its chunk provider.
	/// </summary>
	public void RemoveAllChunksOnServer()
	{
		IChunkProvider provider = this.world.GetGameManager().ChunkProvider;
		List<Chunk> chunks = this.world.ChunkCache.GetChunkArrayCopySync();
		provider.SaveAll();
		this.world.ChunkCache.chunks.Clear();
		for (int i = 0; i < chunks.Count; i++)
		{
			provider.GetChunk(chunks[i].X, chunks[i].Z);
		}
	}

	public void RemoveChunkObserver(ChunkManager.ChunkObserver _observer)
	{
		this.observers.Remove(_observer);
	}

	public void ResendPackageNearby(int _entityId, int _excludeEntityId, Package _package)
	{
		Entity2 entity = this.world.GetEntity(_entityId);
		if (entity == null || this.world.IsRemote() || ConnectionManager.Instance == null || !ConnectionManager.Instance.IsNetworkStarted)
		{
			return;
		}
		List<EntityPlayer> players = this.world.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].entityId != _excludeEntityId && (players[i].position - entity.position).magnitude <= ChunkManager.cNearbyDistance)
			{
				ConnectionManager.Instance.SendToConnectedClients(players[i].entityId, 1, _package);
			}
		}
	}

	public void md0004(int _entityId, int _excludeEntityId, Package _package)
	{
		this.ResendPackageNearby(_entityId, _excludeEntityId, _package);
	}

	public void BroadcastToTrackers(int _entityId, int _excludeEntityId, Package _package)
	{
		this.ResendPackageNearby(_entityId, _excludeEntityId, _package);
	}
}
