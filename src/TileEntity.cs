using System.Collections.Generic;
using System.IO;

/// <summary>
/// Data kept for one block of a chunk (localChunkPos), or for the entity entityId when that is not
/// Entity2.InvalidId. Subclasses add their own data to read and write after the base's.
/// </summary>
public abstract class TileEntity
{
	public int entityId;

	public Vector3i localChunkPos;

	public List<ITileEntityChangedListener> listeners = new List<ITileEntityChangedListener>();

	protected Chunk chunk;

	protected object dataObject;

	public TileEntity(Chunk _chunk)
	{
		this.chunk = _chunk;
		this.entityId = Entity2.InvalidId;
	}

	public abstract TileEntityType GetTileEntityType();

	/// <summary>
	/// A new tile entity of that type, or null for a type this build does not know.
	/// </summary>
	public static TileEntity Instantiate(TileEntityType _type, Chunk _chunk)
	{
		switch (_type)
		{
		case TileEntityType.Forge:
			return new TileEntityForge(_chunk);
		case TileEntityType.SecureDoor:
			return new TileEntitySecureDoor(_chunk);
		case TileEntityType.Campfire:
			return new TileEntityCampfire(_chunk);
		case TileEntityType.Loot:
			return new TileEntityLootContainer(_chunk);
		case TileEntityType.SecureLoot:
			return new SecureTileEntity2(_chunk);
		default:
			Log.Warning("TileEntity.Instantiate: unknown type " + _type);
			return null;
		}
	}

	public Vector3i ToWorldPos()
	{
		Vector3i chunkPos = this.chunk.GetWorldPos();
		return new Vector3i(chunkPos.x + this.localChunkPos.x, chunkPos.y + this.localChunkPos.y, chunkPos.z + this.localChunkPos.z);
	}

	// The tile entity's own work of one world tick.
	public virtual void UpdateTick(World world)
	{
	}

	public void NotifyListeners()
	{
		for (int i = 0; i < this.listeners.Count; i++)
		{
			this.listeners[i].OnTileEntityChanged(this, this.dataObject);
		}
	}

	public void SetChunkModified()
	{
		this.chunk.isModified = true;
	}

	/// <summary>
	/// Every change goes through here so that the chunk gets saved with it and the windows showing
	/// it follow.
	/// </summary>
	protected virtual void setModified()
	{
		this.SetChunkModified();
		this.NotifyListeners();
	}

	public virtual void read(BinaryReader _br)
	{
		this.localChunkPos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.entityId = _br.ReadInt32();
	}

	public virtual void write(BinaryWriter _bw)
	{
		_bw.Write(this.localChunkPos.x);
		_bw.Write(this.localChunkPos.y);
		_bw.Write(this.localChunkPos.z);
		_bw.Write(this.entityId);
	}
}
