/*
 * Network package that carries one entity's id, movement state and forward and strafe speeds. It
 * is built from an Entity2 on the sending side, written after base.Write's output, and read back
 * in the same field order. On receipt it copies the values onto the matching local entity, and
 * when the world is not remote it forwards the same package to nearby connections.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EntitySpeeds : Package
{
    private int entityId;
    private int movementState;
    private float firstSpeed;
    private float secondSpeed;
    public NetPackage_EntitySpeeds()
    {
    }

    public NetPackage_EntitySpeeds(Entity2 _entity)
    {
        entityId = _entity.EntityId;
        // MovementState is sent as a single byte, so values above 255 wrap, for example 300
        // becomes 44.
        movementState = _entity.MovementState;
        firstSpeed = _entity.speedForward;
        secondSpeed = _entity.speedStrafe;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.EntitySpeeds;
    }

    public override void Read(BinaryReader _reader)
    {
        entityId = _reader.ReadInt32();
        movementState = _reader.ReadByte();
        firstSpeed = _reader.ReadSingle();
        secondSpeed = _reader.ReadSingle();
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(entityId);
        _writer.Write((byte)movementState);
        _writer.Write(firstSpeed);
        _writer.Write(secondSpeed);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        // With no world or no matching entity, the package is dropped without any effect.
        if (_world == null)
        {
            return;
        }

        Entity2 entity = _world.GetEntity(entityId);
        if (entity != null)
        {
            entity.MovementState = movementState;
            entity.speedForward = firstSpeed;
            entity.speedStrafe = secondSpeed;
            if (!_world.IsRemote())
            {
                _world.m_ChunkManager.ResendPackageNearby(entityId, entityId, this);
            }
        }
    }

    public override int GetEstimatedPackageSize()
    {
        // A fixed estimate; it is not computed from the fields.
        return 20;
    }
}
