using System.Collections.Generic;
using UnityEngine;

// Keeps the players' chunk observers, loads the chunks they see and sends packages about an entity to the clients whose players are near it.
public class ChunkManager
{
	public class ChunkObserver
	{
		public int entityId;

		// The side of the square of chunks around the entity that it sees: the view distance of the options, or of its client.
		public int viewDim = GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance);

		// The chunks it holds, which its client was sent.
		public HashSet<long> chunks = new HashSet<long>();

		// The map of the chunks the player has seen.
		public MapChunkDatabase mapDatabase = new MapChunkDatabase();
	}

	// Players further than this many blocks from an entity do not get its packages.
	private const float cNearbyDistance = 80f;

	// How many chunks the provider gives in a frame.
	private const int cChunksPerFrame = 2;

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
		this.dropChunks(_observer.chunks);
	}

	/// <summary>
	/// The server's part of a frame: each observer gets the chunks within its view around its entity from the chunk
	/// provider, nearest first and a few a frame, and its client is sent each; the chunks it leaves go from its client,
	/// and those that no observer holds any more are saved and dropped.
	/// </summary>
	public void Update()
	{
		IChunkProvider provider = this.world.GetGameManager().ChunkProvider;
		int loads = ChunkManager.cChunksPerFrame;
		HashSet<long> left = new HashSet<long>();
		for (int i = 0; i < this.observers.Count; i++)
		{
			ChunkManager.ChunkObserver observer = this.observers[i];
			Entity2 entity = this.world.GetEntity(observer.entityId);
			HashSet<long> seen = new HashSet<long>();
			for (int d = 0; entity != null && d <= observer.viewDim / 2; d++)
			{
				for (int x = -d; x <= d; x++)
				{
					for (int z = -d; z <= d; z += (x == -d || x == d) ? 1 : 2 * d)
					{
						int cx = World.toChunkXZ(Mathf.FloorToInt(entity.position.x)) + x;
						int cz = World.toChunkXZ(Mathf.FloorToInt(entity.position.z)) + z;
						seen.Add(WorldChunkCache.MakeChunkKey(cx, cz));
						if (this.world.ChunkCache.GetChunkSync(cx, cz) == null && loads-- > 0)
						{
							provider.GetChunk(cx, cz);
						}
						Chunk chunk = this.world.ChunkCache.GetChunkSync(cx, cz);
						if (chunk != null && observer.chunks.Add(chunk.Key))
						{
							ConnectionManager.Instance.SendToConnectedClients(observer.entityId, 1, new NetPackage_Chunk(chunk));
						}
					}
				}
			}
			foreach (long key in new List<long>(observer.chunks))
			{
				if (!seen.Contains(key))
				{
					observer.chunks.Remove(key);
					left.Add(key);
					ConnectionManager.Instance.SendToConnectedClients(observer.entityId, 1, new NetPackage_ChunkRemove(key));
				}
			}
		}
		this.dropChunks(left);
	}

	// The chunks that no observer holds are saved and dropped.
	private void dropChunks(HashSet<long> _keys)
	{
		for (int i = 0; i < this.observers.Count; i++)
		{
			_keys.ExceptWith(this.observers[i].chunks);
		}
		foreach (long key in _keys)
		{
			Chunk chunk = this.world.ChunkCache.GetChunkSync(key);
			if (chunk != null)
			{
				this.world.GetGameManager().ChunkProvider.UnloadChunk(chunk);
			}
		}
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

	public void BroadcastToTrackers(int _entityId, int _excludeEntityId, Package _package)
	{
		this.ResendPackageNearby(_entityId, _excludeEntityId, _package);
	}
}
