/// <summary>
/// A player in the world: its spawn points (its beds) and the chunk observer that keeps its chunks
/// loaded.
/// </summary>
public class EntityPlayer : EntityAlive
{
	public EntityPlayer()
	{
		this.entityType = EntityType.Player;
	}

	public override int BelongsPlayerId
	{
		get
		{
			return this.entityId;
		}
	}

	public SpawnPointList SpawnPoints = new SpawnPointList();

	public int selectedSpawnPointKey;

	public ChunkManager.ChunkObserver ChunkObserver;
}
