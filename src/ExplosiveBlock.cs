/*
 * Explodes using the profile parsed from its properties. It explodes every time it falls, on
 * damage above 29 points or on a random roll, and on about one in three explosion hits. Damage
 * never lowers its stored Damage value.
 */
using UnityEngine;

public class ExplosiveBlock : Block
{
    protected ExplosionProfile explosion;

    public ExplosiveBlock()
    {
    }

    public override void ParseProperties()
    {
        base.ParseProperties();
        explosion = new ExplosionProfile(Properties);
    }

    public override void CheckFalling(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 entity)
    {
        // Falling always detonates in cluster 0; entity must not be null because its id is read.
        Explode(_world, 0, new Vector3(_x, _y, _z), entity.EntityId);
    }

    public override int DamageBlock(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
    {
        // A hit above 29 points always detonates; smaller hits detonate when Random.value exceeds
        // 0.33, about two times in three.
        if (_damagePoints > 29f || UnityEngine.Random.value > 0.33f)
        {
            Explode(_world, _clrIdx, _blockPos.ToVector3(), _entityId);
        }
        return _blockValue.Damage;
    }

    public override void OnExplosionDamage(GameWorld _world, int _clrIdx, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
    {
        if (UnityEngine.Random.value < 0.33f)
        {
            Explode(_world, _clrIdx, _pos.ToVector3(), _playerIdx);
        }
    }

    private void Explode(GameWorld world, int clrIdx, Vector3 position, int entityId)
    {
        ChunkCluster cluster = world.ChunkClusters[clrIdx];
        if (cluster != null)
        {
            // Adds half a block so the blast centres in the cell before mapping to world space;
            // without a cluster the raw corner position is used.
            position = cluster.ToWorldPosition(position + new Vector3(0.5f, 0.5f, 0.5f));
        }
        // Passes Entity2.InvalidEntityId as the initiator and a 0.1 delay, whatever entityId the
        // caller gave.
        world.GetGameManager().ExplosionServer(clrIdx, position, World.WorldToBlockPos(position), Quaternion.identity, explosion.GetData(), Entity2.InvalidEntityId, 0.1f, true);
    }

    public override bool IsMovementBlocked(BlockValue blockDef, BlockFace face)
    {
        // Never blocks movement on any face.
        return false;
    }
}
