using System.Collections.Generic;
using UnityEngine;

public partial class AIDirector
{
	/// <summary>
	/// Picks a living player at random. The cluster is the middle of the living players within
	/// kWanderingHordePlayerClusterSize of that player; the horde spawns kWanderingHordeSpawnDistance
	/// or a little more from it. False when the world finds no spawn position there.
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
		_clusterPos /= (float)count;
		return this.world.GetRandomSpawnPositionMinMaxToPosition(_clusterPos, AIDirector.kWanderingHordeSpawnDistance, AIDirector.kWanderingHordeSpawnDistance + 10, true, out _spawnPos);
	}
}
