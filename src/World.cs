using System.Collections.Generic;
using UnityEngine;

// The game world: the chunk clusters of GameWorld plus time, entities, players, the AI director and sound.
public class World : GameWorld
{
	public ulong gameTime;

	public List<Entity2> Entities = new List<Entity2>();

	public DictionaryList<int, EntityPlayer> playerEntities = new DictionaryList<int, EntityPlayer>();

	public AIDirector aiDirector;
	public BlipCollection Blips = new BlipCollection();

	public AudioManager.AudioManager audioManager;

	public ChunkManager m_ChunkManager;

	public ChunkManager fd0086;

	public ChunkManager entitySpawner;

	public AtmosphereBlend fd008d = AtmosphereBlend.Default;

	private Dictionary<int, Entity2> entityById = new Dictionary<int, Entity2>();

	public void Init(GameManager _gameManager, IChunkProvider _chunkProvider, Transform _chunksParent, AIDirector _aiDirector, bool _bEditor)
	{
		this.gameManager = _gameManager;
		this.bEditor = _bEditor;
		this.aiDirector = _aiDirector;
		this.audioManager = new AudioManager.AudioManager(!this.IsRemote());
		this.m_ChunkManager = new ChunkManager(this);
		this.fd0086 = this.m_ChunkManager;
		this.entitySpawner = this.m_ChunkManager;
		this.ChunkClusters.Clear();
		this.ChunkClusters.Add(new ChunkCluster(0, _chunksParent));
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
	}

	public void RemoveEntity(int _entityId)
	{
		Entity2 entity = this.GetEntity(_entityId);
		if (entity == null)
		{
			return;
		}
		this.Entities.Remove(entity);
		this.entityById.Remove(_entityId);
		if (entity is EntityPlayer)
		{
			this.playerEntities.Remove(_entityId);
		}
	}

	public EntityPlayerLocal GetLocalPlayer()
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
