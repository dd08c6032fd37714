/*
 * Routes block, light, stability and tile-entity reads and writes to the chunk clusters, with
 * cluster 0 used by every call that takes no cluster index. SetBlockRPC is the entry for changes
 * made in play. A client only sends the change to the server. Otherwise SetBlock runs and the same
 * package is broadcast. For cluster 0 on a world this process owns, SetBlock hands over to the
 * stability calculator, which can make blocks fall through SetBlockRPC again.
 */
using System.Collections.Generic;

// The world as the blocks see it: its chunk clusters with blocks, light and tile entities; World adds the game around it.
public abstract class GameWorld
{
	/// <summary>
	/// Index 0 is the main cluster, used by ChunkCache, the stability code and every overload
	/// without a cluster index, so the list must hold a cluster before any of them runs.
	/// </summary>
	public List<ChunkCluster> ChunkClusters = new List<ChunkCluster>();

	protected GameManager gameManager;

	protected bool bEditor;

	private System.Random rand = new System.Random();

	private WorldBlockTicker wbt;

	private BlockStabilityCalculator stabilityCalculator;

	/// <summary>
	/// The six face-adjacent offsets that SetBlock notifies after a change.
	/// </summary>
	private static readonly Vector3i[] neighbours = new Vector3i[]
	{
		new Vector3i(1, 0, 0),
		new Vector3i(-1, 0, 0),
		new Vector3i(0, 1, 0),
		new Vector3i(0, -1, 0),
		new Vector3i(0, 0, 1),
		new Vector3i(0, 0, -1)
	};

	/// <summary>
	/// Both helpers get this world here, in the base constructor, before any subclass constructor
	/// body has run.
	/// </summary>
	protected GameWorld()
	{
		this.wbt = new WorldBlockTicker(this);
		this.stabilityCalculator = new BlockStabilityCalculator(this);
	}

	public ChunkCluster ChunkCache
	{
		get { return this.ChunkClusters[0]; }
	}

	public abstract Entity2 GetEntity(int _entityId);

	public abstract List<EntityPlayer> GetPlayers();

	public GameManager GetGameManager()
	{
		return this.gameManager;
	}

	public bool IsEditor()
	{
		return this.bEditor;
	}

	// A client of another process's server; its block changes go to the server.
	public bool IsRemote()
	{
		return ConnectionManager.Instance != null && ConnectionManager.Instance.IsNetworkStarted && ConnectionManager.Instance.ClientChannel1Connection != null;
	}

	public System.Random GetRand()
	{
		return this.rand;
	}

	public WorldBlockTicker GetWBT()
	{
		return this.wbt;
	}

	public IChunk GetChunkSync(int _x, int _y, int _z)
	{
		return this.ChunkClusters[0].GetChunkSync(_x, _y, _z);
	}

	// The chunk column at the chunk position.
	public IChunk GetChunkSync(int _x, int _z)
	{
		return this.ChunkClusters[0].GetChunkSync(_x, _z);
	}

	public IChunk GetChunkFromWorldPos(Vector3i _blockPos)
	{
		return this.ChunkClusters[0].GetChunkFromWorldPos(_blockPos);
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		return this.ChunkClusters[0].GetBlock(new Vector3i(_x, _y, _z));
	}

	public BlockValue GetBlock(Vector3i _blockPos)
	{
		return this.ChunkClusters[0].GetBlock(_blockPos);
	}

	public BlockValue GetBlock(int _clrIdx, Vector3i _blockPos)
	{
		return this.ChunkClusters[_clrIdx].GetBlock(_blockPos);
	}

	public BlockValue GetBlock(int _clrIdx, int _x, int _y, int _z)
	{
		return this.ChunkClusters[_clrIdx].GetBlock(new Vector3i(_x, _y, _z));
	}

	public void SetBlockRPC(Vector3i _blockPos, BlockValue _blockValue)
	{
		this.SetBlockRPC(0, _blockPos, _blockValue);
	}

	// A client sends the change to the server; the server sets it and sends it to every client.
	public void SetBlockRPC(int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		List<BlockChangeInfo> changes = new List<BlockChangeInfo>();
		changes.Add(new BlockChangeInfo(_clrIdx, _blockPos, _blockValue));
		// One package serves both paths: the send to the server and the broadcast to clients.
		NetPackage_SetBlock package = new NetPackage_SetBlock(null, changes);
		if (this.IsRemote())
		{
			ConnectionManager.Instance.ClientChannel1Connection.SendPackage(package);
			return;
		}
		// The server applies the change locally, with notification and light, before broadcasting
		// it.
		this.SetBlock(_clrIdx, _blockPos, _blockValue, true, true);
		if (ConnectionManager.Instance != null && ConnectionManager.Instance.IsNetworkStarted)
		{
			ConnectionManager.Instance.SendToAllConnectedClients(1, package);
		}
	}

	// Writes the block into its chunk, tells the old and new block, updates the light and tells the six neighbours.
	public BlockValue SetBlock(int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, bool _bNotify, bool _bUpdateLight)
	{
		Chunk chunk = (Chunk)this.ChunkClusters[_clrIdx].GetChunkFromWorldPos(_blockPos);
		// A position whose chunk is not loaded changes nothing and reads back as Air.
		if (chunk == null)
		{
			return BlockValue.Air;
		}
		// Only x and z are made chunk-local; y is used as given.
		int x = World.toBlockXZ(_blockPos.x);
		int z = World.toBlockXZ(_blockPos.z);
		BlockValue old = chunk.GetBlock(x, _blockPos.y, z);
		chunk.SetBlockRaw(x, _blockPos.y, z, _blockValue);
		// The removed and added callbacks fire only when the type changes and never for type 0;
		// the same non-air type with other rawData fires OnBlockChanged instead. Stone to air
		// calls only stone's removed callback; stone to wood calls stone's removed, then wood's
		// added.
		if (old.type != _blockValue.type && old.type != 0)
		{
			Block.BlocksById[old.type].OnBlockRemovedFromChunk(this, chunk, _blockPos, old);
		}
		if (old.type != _blockValue.type && _blockValue.type != 0)
		{
			Block.BlocksById[_blockValue.type].OnBlockAddedToChunk(this, chunk, _blockPos, _blockValue);
		}
		else if (old.type == _blockValue.type && old.rawData != _blockValue.rawData && _blockValue.type != 0)
		{
			Block.BlocksById[_blockValue.type].OnBlockChanged(this, _clrIdx, _blockPos, old, _blockValue);
		}
		if (_bUpdateLight)
		{
			// Sunlight of the whole column is rebuilt from its height: each y above it gets 15 and
			// each y at or below it gets 0. Then the changed cell takes the new block's own light.
			int height = chunk.GetHeight(ChunkCoordinates.ToLocalIndex(x, z));
			for (int y = 0; y < 256; y++)
			{
				chunk.SetLight(x, y, z, (byte)((y > height) ? 15 : 0), Chunk.LIGHT_TYPE.SUN);
			}
			chunk.SetLight(x, _blockPos.y, z, Block.BlocksById[_blockValue.type].GetBlockLight(_blockValue), Chunk.LIGHT_TYPE.BLOCK);
		}
		chunk.NeedsRegeneration = true;
		if (_bNotify)
		{
			// Air neighbours get no callback; the others get both the new and the old value of the
			// changed block.
			for (int i = 0; i < GameWorld.neighbours.Length; i++)
			{
				Vector3i pos = _blockPos + GameWorld.neighbours[i];
				BlockValue neighbour = this.GetBlock(_clrIdx, pos);
				if (neighbour.type != 0)
				{
					Block.BlocksById[neighbour.type].OnNeighborBlockChanged(this, _clrIdx, pos, neighbour, _blockPos, _blockValue, old);
				}
			}
			// Stability is kept only for cluster 0 and only where the world is not remote.
			if (_clrIdx == 0 && !this.IsRemote())
			{
				this.updateStability(_blockPos, old, _blockValue);
			}
		}
		return old;
	}

	// A block put in (in air or in place of another) takes its stability from what holds it; one taken out lets the blocks that hung on it fall.
	private void updateStability(Vector3i _blockPos, BlockValue _old, BlockValue _new)
	{
		if (_new.type != 0)
		{
			this.stabilityCalculator.RecalculateStability(_blockPos, _new);
		}
		else if (_old.type != 0 && _new.type == 0)
		{
			// Each candidate falls only if it still holds a structural block whose stability is 0;
			// non-structural or still-supported blocks stay.
			foreach (Vector3i pos in this.stabilityCalculator.CollectUnsupportedBlocks(_blockPos))
			{
				int type = this.GetBlock(pos).type;
				if (type != 0 && !Block.BlocksById[type].Material.IsNonStructural && this.GetStability(pos.x, pos.y, pos.z) == 0)
				{
					// This goes through SetBlockRPC and so through SetBlock with notification
					// again, so each move can start another stability pass.
					this.AddFallingBlock(pos.x, pos.y, pos.z, true);
				}
			}
		}
	}

	// The block drops to the first free cell below it, or one cell only.
	public void AddFallingBlock(int _x, int _y, int _z, bool _bToGround)
	{
		BlockValue blockValue = this.GetBlock(_x, _y, _z);
		int y = _y;
		// The drop stops at y 0 and above the first non-air cell. Without _bToGround, y == _y
		// allows one step only. A block at 10 over air at 9 and 8 with solid 7 lands at 9, or at 8
		// with _bToGround.
		while (y > 0 && this.GetBlock(_x, y - 1, _z).type == 0 && (_bToGround || y == _y))
		{
			y--;
		}
		// A block that cannot move sends nothing; otherwise its old cell is cleared before it is
		// placed below.
		if (y != _y)
		{
			this.SetBlockRPC(new Vector3i(_x, _y, _z), BlockValue.Air);
			this.SetBlockRPC(new Vector3i(_x, y, _z), blockValue);
		}
	}

	public TileEntity GetTileEntity(Vector3i _blockPos)
	{
		Chunk chunk = (Chunk)this.GetChunkFromWorldPos(_blockPos);
		return (chunk != null) ? chunk.GetTileEntity(World.toBlock(_blockPos)) : null;
	}

	public TileEntity GetTileEntity(int _entityId)
	{
		// Scans the loaded chunks of cluster 0 in turn and returns the first tile entity bound to
		// the id, or null, so the cost grows with the chunk count.
		foreach (Chunk chunk in this.ChunkClusters[0].chunks.Values)
		{
			TileEntity te = chunk.GetTileEntityForEntity(_entityId);
			if (te != null)
			{
				return te;
			}
		}
		return null;
	}

	public byte GetStability(int _x, int _y, int _z)
	{
		IChunk chunk = this.ChunkClusters[0].GetChunkFromWorldPos(_x, _y, _z);
		// An unloaded chunk reads as stability 0, and SetStability drops writes to one.
		return (chunk != null) ? chunk.GetStability(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)) : (byte)0;
	}

	public void SetStability(int _x, int _y, int _z, byte _v)
	{
		Chunk chunk = (Chunk)this.ChunkClusters[0].GetChunkFromWorldPos(_x, _y, _z);
		if (chunk != null)
		{
			chunk.SetStability(World.toBlockXZ(_x), _y, World.toBlockXZ(_z), _v);
		}
	}

	// Whether every chunk holding a block of the box is loaded.
	public bool IsChunkAreaLoaded(int _minX, int _minY, int _minZ, int _maxX, int _maxY, int _maxZ)
	{
		// Only chunk columns are tested, from the min corner's chunk to the max corner's, both
		// included; the y bounds do not change the result.
		for (int x = World.ToChunkXZ(_minX); x <= World.ToChunkXZ(_maxX); x++)
		{
			for (int z = World.ToChunkXZ(_minZ); z <= World.ToChunkXZ(_maxZ); z++)
			{
				if (this.ChunkClusters[0].GetChunkSync(x, z) == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	public abstract EntityPlayerLocal GetLocalPlayer();

	public float GetLightBrightness(Vector3i _blockPos)
	{
		IChunk chunk = this.GetChunkFromWorldPos(_blockPos);
		if (chunk == null)
		{
			// An unloaded chunk counts as fully lit.
			return 1f;
		}
		int sun = chunk.GetLight(_blockPos.x, _blockPos.y, _blockPos.z, Chunk.LIGHT_TYPE.SUN);
		int block = chunk.GetLight(_blockPos.x, _blockPos.y, _blockPos.z, Chunk.LIGHT_TYPE.BLOCK);
		// The brighter of sun and block light, scaled from 0–15 to 0–1: sun 12 and block 6 give
		// 0.8.
		return GameUtils.MaxInt(sun, block) / 15f;
	}

	public byte GetBlockLightValue(Vector3i _blockPos)
	{
		IChunk chunk = this.GetChunkFromWorldPos(_blockPos);
		return (chunk != null) ? chunk.GetLight(_blockPos.x, _blockPos.y, _blockPos.z, Chunk.LIGHT_TYPE.BLOCK) : (byte)0;
	}

	public bool CanBlockSeeTheSky(int _x, int _y, int _z)
	{
		IChunk chunk = this.ChunkClusters[0].GetChunkFromWorldPos(_x, _y, _z);
		// A missing chunk counts as open sky.
		return chunk == null || _y >= chunk.GetHeight(ChunkCoordinates.ToLocalIndex(_x, _z));
	}
}
