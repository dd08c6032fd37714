using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A wandering horde: a wave of its spawner's class a player spawns far from the players, which then walk to
/// the middle of the players' cluster; a feral horde's zombies hunt the nearest player down.
/// </summary>
public class AIWanderingHordeSpawner
{
	public AIWanderingHordeSpawner(EntitySpawner _spawner, Vector3 _clusterPos, Vector3 _playerPos, Vector3 _spawnPos, int _playerCount, bool _feral)
	{
		this.spawner = _spawner;
		this.clusterPos = _clusterPos;
		this.feral = _feral;
		this.spawnPos = _spawnPos;
		this.groupsLeft = _playerCount;
	}

	public static Vector3 RandomPos(Vector3 _pos, float _radius)
	{
		return _pos + new Vector3(Random.Range(-_radius, _radius), 0f, Random.Range(-_radius, _radius));
	}

	/// <summary>
	/// Spawns one group each update; true once all groups are out or the enemy cap is reached.
	/// </summary>
	public bool Update(World _world, float _dt)
	{
		if (this.groupsLeft <= 0 || GameStats.GetInt(EnumGameStats.EnemyCount) >= GamePrefs.GetInt(EnumGamePrefs.MaxSpawnedZombies))
		{
			return true;
		}
		List<Entity2> list = new List<Entity2>();
		this.spawner.SpawnManually(_world, StaticDirectories.GetWorldDay(_world.gameTime), true,
			(EntitySpawner _es, out EntityPlayer _outPlayerToAttack) => { _outPlayerToAttack = null; return true; },
			(EntitySpawner _es, EntityPlayer _inPlayerToAttack, out EntityPlayer _outPlayerToAttack, out Vector3 _pos) => {
				_outPlayerToAttack = null;
				return _world.GetRandomSpawnPositionMinMaxToPosition(this.spawnPos, 0, 10, true, out _pos);
			}, null, list);
		foreach (Entity2 entity in list)
		{
			Zombie zombie = entity as Zombie;
			if (zombie != null)
			{
				zombie.IsHordeZombie = true;
				zombie.SetInvestigatePosition(AIWanderingHordeSpawner.RandomPos(this.clusterPos, 3f), 2400);
				if (this.feral)
				{
					zombie.SetAttackTarget(_world.GetClosestPlayer(zombie, AIDirector.kWanderingHordeSpawnDistance + 20), 0);
				}
				this.zombies.Add(zombie);
			}
		}
		this.groupsLeft--;
		return this.groupsLeft <= 0;
	}

	/// <summary>
	/// Lets the horde's zombies go on as ordinary zombies.
	/// </summary>
	public void Cleanup()
	{
		foreach (Zombie zombie in this.zombies)
		{
			zombie.IsHordeZombie = false;
		}
		this.zombies.Clear();
	}

	private EntitySpawner spawner;

	private Vector3 clusterPos;

	private bool feral;

	private Vector3 spawnPos;

	private int groupsLeft;

	private List<Zombie> zombies = new List<Zombie>();
}
