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
	/// Spawns one wave of kWanderingHordeGroupSize entities of random enemy (or, without
	/// _bSpawnEnemyEntities, other) classes, adds them to _spawned and counts the wave.
	/// </summary>
	public void SpawnManually(World _world, int _day, bool _bSpawnEnemyEntities, EntitySpawner.ES_CheckSpawnAllowed _checkSpawnAllowed, EntitySpawner.ES_GetSpawnPosition _getSpawnPosition, EntitySpawner.ES_OnEntitySpawned _onEntitySpawned, List<Entity2> _spawned)
	{
		EntityPlayer playerToAttack;
		if (!_checkSpawnAllowed(this, out playerToAttack))
		{
			return;
		}
		List<int> classes = new List<int>();
		foreach (KeyValuePair<int, EntityClass> entry in EntityClass.list)
		{
			if (entry.Value.bIsEnemyEntity == _bSpawnEnemyEntities)
			{
				classes.Add(entry.Key);
			}
		}
		if (classes.Count == 0)
		{
			Log.Warning("EntitySpawner " + this.entitySpawnerClassName + ": no entity class to spawn");
		}
		for (int i = 0; i < AIDirector.kWanderingHordeGroupSize && classes.Count > 0; i++)
		{
			EntityPlayer attackPlayer;
			Vector3 pos;
			if (!_getSpawnPosition(this, playerToAttack, out attackPlayer, out pos))
			{
				continue;
			}
			Entity2 entity = EntityFactory.CreateEntity(classes[Random.Range(0, classes.Count)], pos, new Vector3(Random.value * 360f, 0f, 0f));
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
		this.CurrentWave++;
	}

	public string entitySpawnerClassName;

	// Where it stands (the middle of its box), its box's size and the width of the area a player triggers it in.
	public Vector3i position;

	public Vector3i size;

	public int triggerDiameter;

	public int CurrentWave;
}
