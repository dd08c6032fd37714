/*
 * Spawns a horde around a fixed target position through an EntitySpawner and sends each spawned
 * zombie to investigate near that point. The caller invokes Update repeatedly, and a true result
 * means the horde can be treated as finished.
 */
using UnityEngine;

public class AIHordeSpawner
{
    EntitySpawner spawner;
    Vector3 targetPos;

    public AIHordeSpawner(EntitySpawner spawner, Vector3 targetPos)
    {
        this.spawner = spawner;
        this.targetPos = targetPos;
    }

    public bool Update(World world)
    {
        // Nothing is spawned in this case, so a full world ends the horde instead of leaving it
        // retrying.
        if (GameStats.GetInt(EnumGameStats.EnemyCount) >= GamePrefs.GetInt(EnumGamePrefs.MaxSpawnedZombies))
            return true; // Count as done

        var list = new System.Collections.Generic.List<Entity2>();
        spawner.SpawnManually(world,
            StaticDirectories.GetWorldDay(world.gameTime - 8000),
            true,
            (EntitySpawner _es, out EntityPlayer _outPlayerToAttack) => { _outPlayerToAttack = null; return true; },
            (EntitySpawner _es, EntityPlayer _inPlayerToAttack, out EntityPlayer _outPlayerToAttack, out Vector3 _pos) => {
                _outPlayerToAttack = null; // always null, never player attack
                // In daytime, or when ZombiesRun is 1, spawns land 30 to 40 units from the target;
                // otherwise they land 55 to 70 units away.
                if (world.IsDaytime() || GamePrefs.GetInt(EnumGamePrefs.ZombiesRun) == 1)
                    return world.GetRandomSpawnPositionMinMaxToPosition(targetPos, 30, 40, true, out _pos);
                else
                    return world.GetRandomSpawnPositionMinMaxToPosition(targetPos, 55, 70, true, out _pos);
            }, null, list);

        foreach (var e in list)
        {
            var zombie = e as Zombie;
            if (zombie != null)
            {
                zombie.IsHordeZombie = true;
                zombie.SetInvestigatePosition(AIWanderingHordeSpawner.RandomPos(targetPos, 3f), 2400);
            }
        }

        // The result comes from the spawner's wave counter, not from this call's list, so a call
        // that spawned nothing can still return true.
        return spawner.CurrentWave > 0;
    }
}
