using System.Collections.Generic;

// Keeps the players' chunk observers and sends packages about an entity to the clients whose players are near it.
public class ChunkManager
{
	public class ChunkObserver
	{
		public int entityId;
	}

	// Players further than this many blocks from an entity do not get its packages.
	private const float cNearbyDistance = 80f;

	private World world;

	private List<ChunkManager.ChunkObserver> observers = new List<ChunkManager.ChunkObserver>();

	public ChunkManager(World _world)
	{
		this.world = _world;
	}

	/// <summary>
	/// The biomes of the generated world by id; none for a world only read from disc.
	/// </summary>
	public Dictionary<uint, Biome> GetBiomeMap()
	{
		return (BiomeGrid.Instance != null) ? BiomeGrid.Instance.Biomes.GetBiomeMap() : new Dictionary<uint, Biome>();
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
