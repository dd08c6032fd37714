/*
 * Network package that carries an entity id and a target id. When processed, it stores the target
 * id in the matching living entity's net_attackTargetId. Write emits both ids as 32-bit ints after
 * whatever base.Write emits, and Read consumes the two ids in that order.
 */
using System.IO;
using UnityEngine;

public class NetPackage_SetAttackTarget : Package
{
    public NetPackage_SetAttackTarget()
    {
    }

    public NetPackage_SetAttackTarget(int entityId, int targetId)
    {
        this.entityId = entityId;
        this.targetId = targetId;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.SetAttackTarget;
    }

    public override void Read(BinaryReader _reader)
    {
        this.entityId = _reader.ReadInt32();
        this.targetId = _reader.ReadInt32();
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(this.entityId);
        _writer.Write(this.targetId);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        EntityAlive entity = _world.GetEntity(this.entityId) as EntityAlive;
        if (entity == null)
        {
            return;
        }
        // Only the raw id is stored here; nothing in this method resolves it to an entity.
        entity.net_attackTargetId = this.targetId;
    }

    /// <summary>
    /// Matches the two 4-byte ints written for the ids.
    /// </summary>
    public override int GetEstimatedPackageSize()
    {
        return 8;
    }

    private int targetId;

    private int entityId;
}
