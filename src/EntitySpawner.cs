using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns entities in waves. The caller's delegates decide whether a wave may start, which player
/// it attacks and where each entity stands.
/// </summary>
public class EntitySpawner
{
	public delegate bool ES_CheckSpawnAllowed(EntitySpawner _es, out EntityPlayer _outPlayerToAttack);

	public delegate bool ES_GetSpawnPosition(EntitySpawner _es, EntityPlayer _inPlayerToAttack, out EntityPlayer _outPlayerToAttack, out Vector3 _pos);

	public delegate void ES_OnEntitySpawned(EntitySpawner _es, Entity2 _entity);

	public EntitySpawner(string _entitySpawnerClassName, Vector3i _position, Vector3i _size, int _triggerDiameter)
	{
		this.entitySpawnerClassName = _entitySpawnerClassName;
		this.position = _position;
		this.size = _size;
		this.triggerDiameter = _triggerDiameter;
	}

	/// <summary>
	/// Spawns a wave of its class's (for day _day) count per wave, at most _max of it a call (the rest in the next
	/// calls), each of a class picked from its class's entity group by the classes' chances (only enemies, or without
	/// _bSpawnEnemyEntities only others), adds them to _spawned and counts the wave once it is complete.
	/// </summary>
	public void SpawnManually(World _world, int _day, bool _bSpawnEnemyEntities, EntitySpawner.ES_CheckSpawnAllowed _checkSpawnAllowed, EntitySpawner.ES_GetSpawnPosition _getSpawnPosition, EntitySpawner.ES_OnEntitySpawned _onEntitySpawned, List<Entity2> _spawned, int _max = int.MaxValue)
	{
		EntityPlayer playerToAttack;
		if (!_checkSpawnAllowed(this, out playerToAttack))
		{
			return;
		}
		EntitySpawnerClass esClass = EntitySpawnerClass.list[this.entitySpawnerClassName].Day(_day);
		List<EntityGroups.Entry> group = new List<EntityGroups.Entry>();
		float total = 0f;
		foreach (EntityGroups.Entry entry in EntityGroups.list[esClass.entityGroupName])
		{
			if (EntityClass.list[entry.entityClassId].bIsEnemyEntity == _bSpawnEnemyEntities)
			{
				group.Add(entry);
				total += entry.prob;
			}
		}
		if (group.Count == 0)
		{
			Log.Warning("EntitySpawner " + this.entitySpawnerClassName + ": no entity class to spawn");
		}
		if (this.waveLeft <= 0)
		{
			this.waveLeft = Random.Range(esClass.totalPerWaveMin, esClass.totalPerWaveMax + 1);
		}
		for (int i = 0; i < _max && this.waveLeft > 0 && group.Count > 0; i++, this.waveLeft--)
		{
			EntityPlayer attackPlayer;
			Vector3 pos;
			if (!_getSpawnPosition(this, playerToAttack, out attackPlayer, out pos))
			{
				continue;
			}
			float pick = Random.value * total;
			int c = 0;
			while (c < group.Count - 1 && (pick -= group[c].prob) > 0f)
			{
				c++;
			}
			Entity2 entity = EntityFactory.CreateEntity(group[c].entityClassId, pos, new Vector3(Random.value * 360f, 0f, 0f));
			if (attackPlayer != null && entity is EntityAlive)
			{
				((EntityAlive)entity).net_attackTargetId = attackPlayer.entityId;
			}
			_world.SpawnEntityInWorld(entity, true);
			_spawned.Add(entity);
			if (_onEntitySpawned != null)
			{
				_onEntitySpawned(this, entity);
			}
		}
		if (this.waveLeft <= 0 || group.Count == 0)
		{
			this.waveLeft = 0;
			this.CurrentWave++;
		}
	}

	/// <summary>
	/// A spawner of a chunk, each tick of the world: while a living player stands within its trigger area at the
	/// time of day its class spawns and fewer than its class's total are alive, a wave (up to that total) comes once
	/// the delay to the next wave has passed, one entity each delay between spawns, inside its box; its class may
	/// send them at that player at once.
	/// </summary>
	public void Tick(World _world)
	{
		int day = StaticDirectories.GetWorldDay(_world.gameTime);
		EntitySpawnerClass esClass = EntitySpawnerClass.list[this.entitySpawnerClassName].Day(day);
		this.alive.RemoveAll(e => e == null || e.IsDead() || _world.GetEntity(e.entityId) == null);
		if (Time.time < this.nextWaveTime || Time.time < this.nextSpawnTime || this.alive.Count >= esClass.totalAlive || (esClass.spawnAtTimeOfDay != EDaytime.Any && _world.IsDaytime() != (esClass.spawnAtTimeOfDay == EDaytime.Day)))
		{
			return;
		}
		int before = this.CurrentWave;
		this.SpawnManually(_world, day, true,
			(EntitySpawner _es, out EntityPlayer _outPlayerToAttack) => {
				_outPlayerToAttack = null;
				foreach (EntityPlayer player in _world.GetPlayers())
				{
					if (!player.IsDead() && Mathf.Abs(player.position.x - this.position.x) <= this.triggerDiameter / 2f && Mathf.Abs(player.position.z - this.position.z) <= this.triggerDiameter / 2f)
					{
						_outPlayerToAttack = player;
					}
				}
				return _outPlayerToAttack != null;
			},
			(EntitySpawner _es, EntityPlayer _inPlayerToAttack, out EntityPlayer _outPlayerToAttack, out Vector3 _pos) => {
				_outPlayerToAttack = esClass.bAttackPlayerImmediately ? _inPlayerToAttack : null;
				_pos = Vector3.zero;
				return this.alive.Count < esClass.totalAlive && _world.GetRandomSpawnPositionMinMaxToPosition(this.position.ToVector3(), 0, Mathf.Max(this.size.x, this.size.z) / 2, true, out _pos);
			}, (EntitySpawner _es, Entity2 _entity) => { this.nextSpawnTime = Time.time + esClass.delayBetweenSpawns; }, this.alive, 1);
		if (this.CurrentWave != before)
		{
			this.nextWaveTime = Time.time + esClass.delayToNextWave;
		}
	}

	// What its waves spawned that still lives, when the next wave and the wave's next entity may come, and how many of the wave are still to come.
	private List<Entity2> alive = new List<Entity2>();

	private float nextWaveTime;

	private float nextSpawnTime;

	private int waveLeft;

	public string entitySpawnerClassName;

	// Where it stands (the middle of its box), its box's size and the width of the area a player triggers it in.
	public Vector3i position;

	public Vector3i size;

	public int triggerDiameter;

	public int CurrentWave;
}
