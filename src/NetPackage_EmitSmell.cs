/*
 * Network message asking the receiver's AI director to emit a named smell from an entity. Write
 * sends the base data, the entity id and the name, with null sent as an empty string. Process does
 * nothing without a world, an AI director, the entity or a name.
 */
using System.IO;
using UnityEngine;

public class NetPackage_EmitSmell : Package
{

    public int entityId;
    public string smellName;

    public NetPackage_EmitSmell()
    {
    }

    public NetPackage_EmitSmell(int entityId, string smellName)
    {
        this.entityId = entityId;
        this.smellName = smellName;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.EmitSmell;
    }

    public override void Read(BinaryReader _reader)
    {
        this.entityId = _reader.ReadInt32();
        this.smellName = _reader.ReadString();
        // Undoes Write's null-to-empty mapping, so empty and null names both arrive as null.
        if (this.smellName.IsEmpty())
        {
            this.smellName = null;
        }
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(this.entityId);
        _writer.Write(this.smellName != null ? this.smellName : string.Empty);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        if (_world.aiDirector != null)
        {
            Entity2 entity = _world.GetEntity(this.entityId);
            // The entity's own SmellDistraction value is passed along with the name.
            if ( !(entity == null) && smellName != null)
            {
                _world.aiDirector.EmitSmell(entity, entity.SmellDistraction, smellName);
            }
        }
    }

    public override int GetEstimatedPackageSize()
    {
        return 4 + 4 + 2;
    }
}
