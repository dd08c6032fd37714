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

	public Stat foodLevel = new Stat("food", 100f, 100f);

	public Stat waterLevel = new Stat("water", 100f, 100f);

	// Where the player last came into the world, SpawnPosition.Undef for none.
	public SpawnPosition lastSpawnPosition = SpawnPosition.Undef;

	// The biome at the player's place, null where the world has none.
	public Biome biomeStandingOn;

	public int selectedSpawnPointKey;

	public ChunkManager.ChunkObserver ChunkObserver;

	// The waypoint the player set on the map, zero for none.
	public Vector3i markerPosition;

	/// <summary>
	/// The player goes to the place; Respawn then puts it into the world there.
	/// </summary>
	public void RequestTeleportTo(UnityEngine.Vector3 _pos)
	{
		this.teleportPos = _pos;
	}

	/// <summary>
	/// A teleport puts the player where it asked to go; a return after its death (any other type) puts it at its
	/// lastSpawnPosition with its health and stats full, alive again.
	/// </summary>
	public void Respawn(RespawnType _type)
	{
		if (_type == RespawnType.Teleport && this.teleportPos != UnityEngine.Vector3.zero)
		{
			this.SetPosition(this.teleportPos);
			this.teleportPos = UnityEngine.Vector3.zero;
		}
		else if (_type != RespawnType.Teleport)
		{
			this.SetPosition(this.lastSpawnPosition.position);
			this.Motion = UnityEngine.Vector3.zero;
			this.Stats.Health.Value = this.Stats.Health.Max;
			this.Stats.Stamina.Value = this.Stats.Stamina.Max;
			this.foodLevel.Value = this.foodLevel.Max;
			this.waterLevel.Value = this.waterLevel.Max;
			if (this.emodel != null && this.emodel.avatarController != null)
			{
				this.emodel.avatarController.SetAlive();
			}
		}
	}

	private UnityEngine.Vector3 teleportPos;
}
