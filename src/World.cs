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

	// What the map and the compass show, by type.
	public MapObjectManager objectsOnMap = new MapObjectManager();

	// How much the sky light is darkened at this time of day, from 0 (noon) to 11 (night).
	public int SkylightSubtracted;

	private LightProcessor lightProcessor;

	public AudioManager.AudioManager audioManager;

	public ChunkManager m_ChunkManager;

	public ChunkManager entitySpawner;

	public AtmosphereBlend BiomeIntensity = AtmosphereBlend.Default;

	private Dictionary<int, Entity2> entityById = new Dictionary<int, Entity2>();

	public BlockTicker blockTicker;

	// The loaded chunks, whose blocks the block ticker ticks.
	private HashSet<long> activeChunks = new HashSet<long>();

	private int tickCount;

	private ChunkCacheNeighborChunks meshNeighbours;

	private MeshGeneratorMC2 meshGenerator;

	public void Init(GameManager _gameManager, IChunkProvider _chunkProvider, Transform _chunksParent, AIDirector _aiDirector, bool _bEditor)
	{
		this.gameManager = _gameManager;
		this.bEditor = _bEditor;
		this.aiDirector = _aiDirector;
		this.trackingManager = this.IsRemote() ? null : new TrackingManager(this, TrackingManager.DefaultUpdateTicks);
		this.audioManager = new AudioManager.AudioManager(this, !this.IsRemote());
		this.m_ChunkManager = new ChunkManager(this);
		this.entitySpawner = this.m_ChunkManager;
		this.ChunkClusters.Clear();
		this.ChunkClusters.Add(new ChunkCluster(0, _chunksParent));
		this.blockTicker = new BlockTicker(this);
		this.lightProcessor = new LightProcessor(this);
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
		_entity.OnAddedToWorld();
		if (this.aiDirector != null)
		{
			this.aiDirector.AddEntity(_entity);
		}
		if (_entity is EntityPlayer)
		{
			this.playerEntities.Add(_entity.entityId, (EntityPlayer)_entity);
			((EntityPlayer)_entity).ChunkObserver = this.m_ChunkManager.AddChunkObserver(_entity.entityId);
			if (!(_entity is EntityPlayerLocal))
			{
				this.objectsOnMap.Add(new MapObject(EnumMapObjectType.Player, _entity.position, _entity.entityId, _entity, false));
			}
		}
		if (this.trackingManager != null)
		{
			this.trackingManager.OnEntityAdded(_entity);
		}
	}

	/// <summary>
	/// The entities the loaded chunks hold: all but the players.
	/// </summary>
	public List<Entity2> entitiesInRange
	{
		get
		{
			List<Entity2> list = new List<Entity2>();
			for (int i = 0; i < this.Entities.Count; i++)
			{
				if (!(this.Entities[i] is EntityPlayer))
				{
					list.Add(this.Entities[i]);
				}
			}
			return list;
		}
	}

	public void UnloadEntities(List<Entity2> _entities)
	{
		for (int i = 0; i < _entities.Count; i++)
		{
			this.RemoveEntity(_entities[i].entityId);
			UnityEngine.Object.Destroy(_entities[i].gameObject);
		}
	}

	/// <summary>
	/// 11 at night, less as the day's light rises, 0 in full day light.
	/// </summary>
	public int CalculateSkylightSubtracted(float _t)
	{
		float light = Mathf.Clamp01(Mathf.Cos(WorldEnvironment.GetSmoothedDayTime(this.gameTime, _t) * 2f * Mathf.PI) * 2f + 0.5f);
		return (int)((1f - light) * 11f);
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
		if (this.aiDirector != null)
		{
			this.aiDirector.RemoveEntity(entity);
		}
		this.Entities.Remove(entity);
		this.entityById.Remove(_entityId);
		if (entity is EntityPlayer)
		{
			this.playerEntities.Remove(_entityId);
			this.objectsOnMap.Remove(EnumMapObjectType.Player, _entityId);
			this.m_ChunkManager.RemoveChunkObserver(((EntityPlayer)entity).ChunkObserver);
		}
	}

	/// <summary>
	/// The world's part of a frame: the game clock (GameClient) moves on; the blocks get their tick, at
	/// random round the player this game is played by (on a server without one, round each player in
	/// turn), and each tick of the clock ticks the entities (one marked to unload leaves the world instead); then the tile entities work, the chunks' entity spawners spawn (on the server), the chunks whose light is to be worked out are
	/// lit, the chunks changed since they were last meshed are meshed again, and the player this game is
	/// played by maps the chunks it has not mapped yet.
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
		EntityPlayer player = this.GetLocalPlayer();
		List<EntityPlayer> players = this.GetPlayers();
		if (player == null && players.Count > 0)
		{
			player = players[this.tickCount++ % players.Count];
		}
		this.blockTicker.Tick(this.activeChunks, player);
		for (int j = 0; j < GameClient.Instance.TickCount; j++)
		{
			Entity2[] entities = this.Entities.ToArray();
			for (int e = 0; e < entities.Length; e++)
			{
				if (entities[e].isMarkedForUnload)
				{
					this.gameManager.RemoveEntityServer(entities[e].entityId);
					continue;
				}
				entities[e].OnUpdateLive();
			}
		}
		EntityPlayerLocal localPlayer = this.GetLocalPlayer();
		for (int k = 0; k < chunks.Count; k++)
		{
			chunks[k].UpdateTileEntities(this);
			for (int s = 0; s < chunks[k].GetEntitySpawners().Count && !this.IsRemote(); s++)
			{
				chunks[k].GetEntitySpawners()[s].Tick(this);
			}
			if (chunks[k].NeedsLightCalculation)
			{
				this.lightProcessor.GenerateSunlight(chunks[k], false);
				this.lightProcessor.GenerateSunlight(chunks[k], true);
				this.lightProcessor.LightChunk(chunks[k]);
				chunks[k].NeedsLightCalculation = false;
				chunks[k].NeedsRegeneration = true;
			}
			if (chunks[k].NeedsRegeneration)
			{
				this.meshChunk(chunks[k]);
			}
			if (localPlayer != null && !localPlayer.ChunkObserver.mapDatabase.Contains(chunks[k].Key))
			{
				localPlayer.ChunkObserver.mapDatabase.Add(chunks[k].Key, chunks[k].GetMapColors());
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
			this.meshGenerator.GenerateMesh(_chunk.GetWorldPos(), j, meshes);
		}
		_chunk.Meshes = meshes;
		_chunk.NeedsRegeneration = false;
	}

	/// <summary>
	/// The entities of the type (or a subtype) whose position lies in the box.
	/// </summary>
	public List<Entity2> GetEntitiesInBounds(System.Type _type, Bounds _bb)
	{
		List<Entity2> list = new List<Entity2>();
		for (int i = 0; i < this.Entities.Count; i++)
		{
			Vector3 pos = this.Entities[i].position;
			if (_type.IsInstanceOfType(this.Entities[i]) && pos.x >= _bb.min.x && pos.y >= _bb.min.y && pos.z >= _bb.min.z && pos.x <= _bb.max.x && pos.y <= _bb.max.y && pos.z <= _bb.max.z)
			{
				list.Add(this.Entities[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// The living player nearest the entity within _distance, or null.
	/// </summary>
	public EntityPlayer GetClosestPlayer(Entity2 _entity, float _distance)
	{
		EntityPlayer closest = null;
		float closestSq = _distance * _distance;
		List<EntityPlayer> players = this.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			float sq = _entity.GetDistanceSq(players[i]);
			if (sq <= closestSq && !players[i].IsDead())
			{
				closest = players[i];
				closestSq = sq;
			}
		}
		return closest;
	}

	public byte GetLight(int _x, int _y, int _z, Chunk.LIGHT_TYPE _type)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_x, _y, _z);
		return (chunk != null) ? chunk.GetLight(World.toBlockXZ(_x), _y, World.toBlockXZ(_z), _type) : (byte)0;
	}

	public IChunk GetChunkFromWorldPos(int _x, int _y, int _z)
	{
		return this.GetChunkFromWorldPos(new Vector3i(_x, _y, _z));
	}

	// The terrain density at the block: below 0 inside the ground, 0 where no chunk is loaded.
	public sbyte GetDensity(int _x, int _y, int _z)
	{
		IChunk chunk = this.GetChunkFromWorldPos(_x, _y, _z);
		return (chunk != null) ? chunk.GetDensity(ChunkDensityLayer.CalcOffset(World.toBlockXZ(_x), World.toBlockXZ(_z)), _y) : (sbyte)0;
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
			float dist = _minRange + (float)this.GetRand().NextDouble() * (_maxRange - _minRange);
			int x = Mathf.FloorToInt(_pos.x + Mathf.Cos(angle) * dist);
			int z = Mathf.FloorToInt(_pos.z + Mathf.Sin(angle) * dist);
			IChunk chunk = this.ChunkCache.GetChunkFromWorldPos(x, 0, z);
			if (chunk != null)
			{
				float y = _bOnGround ? chunk.GetHeight(ChunkCoordinates.ToLocalIndex(x, z)) + 1 : _pos.y;
				_position = new Vector3(x + 0.5f, y, z + 0.5f);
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

	public static Vector3 blockToTransformPos(Vector3i _blockPos)
	{
		return new Vector3(_blockPos.x, _blockPos.y, _blockPos.z);
	}
}
