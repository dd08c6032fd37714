using System.Collections.Generic;
using UnityEngine;

// The game world: the chunk clusters of GameWorld plus time, entities, players, the AI director and sound.
public class World : GameWorld
{
	public ulong gameTime;

	public List<Entity2> Entities = new List<Entity2>();

	public DictionaryList<int, EntityPlayer> playerEntities = new DictionaryList<int, EntityPlayer>();

	public AIDirector aiDirector;

	/// <summary>
	/// The server's: which players' clients have which entities.
	/// </summary>
	public TrackingManager trackingManager;
	public BlipCollection Blips = new BlipCollection();

	public AudioManager.AudioManager audioManager;

	public ChunkManager m_ChunkManager;

	public ChunkManager fd0086;

	public ChunkManager entitySpawner;

	public AtmosphereBlend fd008d = AtmosphereBlend.Default;

	private Dictionary<int, Entity2> entityById = new Dictionary<int, Entity2>();

	public BlockTicker blockTicker;

	// The loaded chunks, whose blocks the block ticker ticks.
	private HashSet<long> activeChunks = new HashSet<long>();

	private ChunkCacheNeighborChunks meshNeighbours;

	private MeshGeneratorMC2 meshGenerator;

	public void Init(GameManager _gameManager, IChunkProvider _chunkProvider, Transform _chunksParent, AIDirector _aiDirector, bool _bEditor)
	{
		this.gameManager = _gameManager;
		this.bEditor = _bEditor;
		this.aiDirector = _aiDirector;
		this.trackingManager = this.IsRemote() ? null : new TrackingManager(this, TrackingManager.DefaultUpdateTicks);
		this.audioManager = new AudioManager.AudioManager(!this.IsRemote());
		this.m_ChunkManager = new ChunkManager(this);
		this.fd0086 = this.m_ChunkManager;
		this.entitySpawner = this.m_ChunkManager;
		this.ChunkClusters.Clear();
		this.ChunkClusters.Add(new ChunkCluster(0, _chunksParent));
		this.blockTicker = new BlockTicker(this);
		this.meshNeighbours = new ChunkCacheNeighborChunks(this.ChunkCache);
		this.meshGenerator = new MeshGeneratorMC2(new ChunkCacheNeighborBlocks(this.meshNeighbours), this.meshNeighbours);
		if (_chunkProvider != null)
		{
			_chunkProvider.Init(this);
		}
	}

	public void SetBlock(Vector3i _blockPos, BlockValue _blockValue, bool _bNotify, bool _bUpdateLight)
	{
		this.SetBlock(0, _blockPos, _blockValue, _bNotify, _bUpdateLight);
	}

	public override Entity2 GetEntity(int _entityId)
	{
		Entity2 entity;
		this.entityById.TryGetValue(_entityId, out entity);
		return entity;
	}

	public override List<EntityPlayer> GetPlayers()
	{
		return this.playerEntities.list;
	}

	public void SpawnEntityInWorld(Entity2 _entity, bool _bSpawnedByServer)
	{
		_entity.world = this;
		this.Entities.Add(_entity);
		this.entityById[_entity.entityId] = _entity;
		if (_entity is EntityPlayer)
		{
			this.playerEntities.Add(_entity.entityId, (EntityPlayer)_entity);
		}
		if (this.trackingManager != null)
		{
			this.trackingManager.OnEntityAdded(_entity);
		}
	}

	public void RemoveEntity(int _entityId)
	{
		Entity2 entity = this.GetEntity(_entityId);
		if (entity == null)
		{
			return;
		}
		if (this.trackingManager != null)
		{
			this.trackingManager.RemoveEntity(entity);
		}
		this.Entities.Remove(entity);
		this.entityById.Remove(_entityId);
		if (entity is EntityPlayer)
		{
			this.playerEntities.Remove(_entityId);
		}
	}

	/// <summary>
	/// The world's part of a frame: the game clock (GameClient) moves on, and each of its ticks ticks
	/// the blocks, at random round the player this game is played by (on a server without one, round
	/// each player in turn); then the tile entities work and the chunks changed since they were last
	/// meshed are meshed again.
	/// </summary>
	public void OnUpdateTick()
	{
		GameClient.Instance.UpdateTicks();
		List<Chunk> chunks = this.ChunkCache.GetChunkArrayCopySync();
		this.activeChunks.Clear();
		for (int i = 0; i < chunks.Count; i++)
		{
			this.activeChunks.Add(chunks[i].Key);
		}
		List<EntityPlayer> players = this.GetPlayers();
		for (int j = 0; j < GameClient.Instance.TickCount; j++)
		{
			EntityPlayer player = this.GetLocalPlayer();
			if (player == null && players.Count > 0)
			{
				player = players[(int)((GameClient.Instance.TotalTicks + (ulong)j) % (ulong)players.Count)];
			}
			this.blockTicker.Tick(this.activeChunks, player);
		}
		for (int k = 0; k < chunks.Count; k++)
		{
			chunks[k].UpdateTileEntities(this);
			if (chunks[k].NeedsRegeneration)
			{
				this.meshChunk(chunks[k]);
			}
		}
	}

	// Meshes the chunk slice by slice, once its eight neighbours are there.
	private void meshChunk(Chunk _chunk)
	{
		if (!this.meshNeighbours.Init(_chunk))
		{
			return;
		}
		MeshBuilder[] meshes = new MeshBuilder[MeshDescription.meshes.Length];
		for (int i = 0; i < meshes.Length; i++)
		{
			meshes[i] = new MeshBuilder(i);
		}
		for (int j = 0; j < 16; j++)
		{
			this.meshGenerator.md0002(_chunk.GetWorldPos(), j, meshes);
		}
		_chunk.Meshes = meshes;
		_chunk.NeedsRegeneration = false;
	}

	public override EntityPlayerLocal GetLocalPlayer()
	{
		for (int i = 0; i < this.playerEntities.list.Count; i++)
		{
			if (this.playerEntities.list[i] is EntityPlayerLocal)
			{
				return (EntityPlayerLocal)this.playerEntities.list[i];
			}
		}
		return null;
	}

	public int GetLocalPlayerId()
	{
		EntityPlayerLocal player = this.GetLocalPlayer();
		return (player != null) ? player.entityId : Entity2.InvalidEntityId;
	}

	// Day runs from 04:00 to 22:00.
	public bool IsDaytime()
	{
		int hour = StaticDirectories.GetWorldHour(this.gameTime);
		return hour >= 4 && hour < 22;
	}

	// A random place _minRange to _maxRange blocks around _pos in a loaded chunk, on top of the ground when _bOnGround.
	public bool GetRandomSpawnPositionMinMaxToPosition(Vector3 _pos, int _minRange, int _maxRange, bool _bOnGround, out Vector3 _position)
	{
		for (int i = 0; i < 10; i++)
		{
			float angle = (float)this.GetRand().NextDouble() * 2f * (float)System.Math.PI;
			float dist = (float)_minRange + (float)this.GetRand().NextDouble() * (float)(_maxRange - _minRange);
			int x = Mathf.FloorToInt(_pos.x + Mathf.Cos(angle) * dist);
			int z = Mathf.FloorToInt(_pos.z + Mathf.Sin(angle) * dist);
			IChunk chunk = this.ChunkCache.GetChunkFromWorldPos(x, 0, z);
			if (chunk != null)
			{
				float y = _bOnGround ? (float)(chunk.GetHeight(ChunkCoordinates.ToLocalIndex(x, z)) + 1) : _pos.y;
				_position = new Vector3((float)x + 0.5f, y, (float)z + 0.5f);
				return true;
			}
		}
		_position = Vector3.zero;
		return false;
	}

	public static int toBlock(int _v)
	{
		return _v & 15;
	}

	public static Vector3i toBlock(Vector3i _pos)
	{
		return new Vector3i(_pos.x & 15, _pos.y & 255, _pos.z & 15);
	}

	public static Vector3i toBlock(int _x, int _y, int _z)
	{
		return new Vector3i(_x & 15, _y & 255, _z & 15);
	}

	public static int toBlockXZ(int _v)
	{
		return _v & 15;
	}

	public static int ToBlockXZ(int _v)
	{
		return _v & 15;
	}

	public static int md0039(int _v)
	{
		return _v & 15;
	}

	public static int toBlockY(int _v)
	{
		return _v & 255;
	}

	public static int ToChunkXZ(int _v)
	{
		return _v >> 4;
	}

	public static int toChunkXZ(int _v)
	{
		return _v >> 4;
	}

	/// <summary>
	/// The biomes' blend at the place, from its chunk; false where no chunk is loaded.
	/// </summary>
	public bool GetBiomeIntensity(Vector3i _blockPos, out AtmosphereBlend _blend)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_blockPos);
		_blend = (chunk != null) ? chunk.GetBiomeIntensity(World.toBlockXZ(_blockPos.x), World.toBlockXZ(_blockPos.z)) : AtmosphereBlend.Default;
		return chunk != null;
	}

	public static int ToChunkY(int _v)
	{
		return _v >> 8;
	}

	public static Vector3i worldToBlockPos(Vector3 _pos)
	{
		return new Vector3i(Mathf.FloorToInt(_pos.x), Mathf.FloorToInt(_pos.y), Mathf.FloorToInt(_pos.z));
	}

	public static Vector3i WorldToBlockPos(Vector3 _pos)
	{
		return World.worldToBlockPos(_pos);
	}

	public static Vector3i md0045(Vector3 _pos)
	{
		return World.worldToBlockPos(_pos);
	}

	public static Vector3 blockToTransformPos(Vector3i _blockPos)
	{
		return new Vector3((float)_blockPos.x, (float)_blockPos.y, (float)_blockPos.z);
	}
}
