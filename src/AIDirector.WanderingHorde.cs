using System.Collections.Generic;
using UnityEngine;

public partial class AIDirector
{
	/// <summary>
	/// Picks a living player at random. The cluster is the middle of the living players within
	/// kWanderingHordePlayerClusterSize of that player; the horde spawns kWanderingHordeSpawnDistance
	/// or a little more from it, or, where no ground is loaded that far, on the farthest ring of loaded ground down to 20.
	/// False when the world finds no spawn position there.
	/// </summary>
	private bool FindWanderingHordeSpawnPositions(out Vector3 _clusterPos, out Vector3 _playerPos, out Vector3 _spawnPos)
	{
		List<EntityPlayer> alive = new List<EntityPlayer>();
		for (int index = 0; index < this.players.list.Count; index++)
		{
			if (!this.players.list[index].Dead)
			{
				alive.Add(this.players.list[index].Player);
			}
		}
		_playerPos = alive[Random.Range(0, alive.Count)].GetPosition();
		_clusterPos = Vector3.zero;
		int count = 0;
		for (int i = 0; i < alive.Count; i++)
		{
			if ((alive[i].GetPosition() - _playerPos).magnitude <= AIDirector.kWanderingHordePlayerClusterSize)
			{
				_clusterPos += alive[i].GetPosition();
				count++;
			}
		}
		_clusterPos /= count;
		_spawnPos = Vector3.zero;
		for (int d = AIDirector.kWanderingHordeSpawnDistance; d >= 20; d -= 10)
		{
			if (this.world.GetRandomSpawnPositionMinMaxToPosition(_clusterPos, d, d + 10, true, out _spawnPos))
			{
				return true;
			}
		}
		return false;
	}
}
