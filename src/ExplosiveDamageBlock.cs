/*
 * Explodes through its ExplosionProfile after a 0.1 delay whenever it takes positive damage. When
 * caught in another explosion it explodes after a random delay of 0.3 to 0.8. Damage is reported
 * to the cluster's damage delegates, but the stored Damage value is returned unchanged.
 */
using UnityEngine;

public class ExplosiveDamageBlock : Block
{
    private ExplosionProfile explosionProfile;

    public ExplosiveDamageBlock()
    {
    }

    public override void ParseProperties()
    {
        base.ParseProperties();
        explosionProfile = new ExplosionProfile(Properties);
    }

    public override int DamageBlock(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
    {
        // Zero or negative damage skips the blast but still notifies the damage delegates below.
        if (_damagePoints > 0f)
        {
            Explode(_world, _clrIdx, _blockPos, _entityId, 0.1f);
        }
        ChunkCluster cluster = _world.ChunkClusters[_clrIdx];
        if (cluster != null)
        {
            // Damage points are truncated to int for the delegates, so 12.9 is reported as 12.
            cluster.InvokeOnBlockDamagedDelegates(_blockPos, _blockValue, (int)_damagePoints, _entityId);
        }
        return _blockValue.Damage;
    }

    public override void OnExplosionDamage(GameWorld _world, int _clrIdx, Vector3i _pos, BlockValue _blockValue, int _playerIdx)
    {
        base.OnExplosionDamage(_world, _clrIdx, _pos, _blockValue, _playerIdx);
        // A new delay between 0.3 and 0.8 is drawn on each call, so chained blocks detonate at
        // varied times.
        Explode(_world, _clrIdx, _pos, _playerIdx, UnityEngine.Random.Range(0.3f, 0.8f));
    }

    private void Explode(GameWorld world, int clrIdx, Vector3i blockPos, int entityId, float delay)
    {
        ChunkCluster cluster = world.ChunkClusters[clrIdx];
        // Without a cluster, the unshifted block position is used as the blast centre.
        Vector3 position = blockPos.ToVector3();
        if (cluster != null)
        {
            position = cluster.ToWorldPosition(blockPos.ToVector3() + new Vector3(0.5f, 0.5f, 0.5f));
        }
        world.GetGameManager().ExplosionServer(clrIdx, position, blockPos, Quaternion.identity, explosionProfile.GetData(), entityId, delay, true);
    }
}
