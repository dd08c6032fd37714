/*
 * Carries a request to run a buff class action on an entity from one peer to another, naming the
 * target by entity id and the class by id. MultiBuffClassAction.Execute sends it when the target
 * is a chunk observer. On the receiving side, Process either runs the action through
 * MultiBuffClassAction.Execute again or, on the server for an observer entity, forwards a fresh
 * copy to nearby clients.
 */
using UnityEngine;



public class NetPackage_MultiBuffClassActionExecute : Package
{
    private int m_entityId;
    private int m_instigatorId;

    private string m_buffClassID;
    private bool m_isDebuff;
    private float m_chance;

    /// <summary>
    /// Leaves every field at its default so Read can fill them.
    /// </summary>
    public NetPackage_MultiBuffClassActionExecute()
    {
    }

    public NetPackage_MultiBuffClassActionExecute(int insitgatorId, EntityAlive target, string buffClassId, float chance, bool debuff)
        : this(insitgatorId, target.entityId, buffClassId, chance, debuff)
    {
    }

    public NetPackage_MultiBuffClassActionExecute(int insitgatorId, int entityId, string buffClassId, float chance, bool debuff)
    {
        this.m_instigatorId = insitgatorId;
        this.m_entityId = entityId;
        this.m_buffClassID = buffClassId;
        this.m_isDebuff = debuff;
        this.m_chance = chance;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.MultiBuffClassActionExecute;
    }

    /// <summary>
    /// Fields are read in the order Write emits them after base.Write: instigator, entity, chance,
    /// class id, debuff flag; a change to one method must be mirrored in the other.
    /// </summary>
    public override void Read(System.IO.BinaryReader _reader)
    {
        this.m_instigatorId = _reader.ReadInt32();
        this.m_entityId = _reader.ReadInt32();
        this.m_chance = _reader.ReadSingle();
        this.m_buffClassID = _reader.ReadString();
        this.m_isDebuff = _reader.ReadBoolean();
    }

    public override void Write(System.IO.BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(m_instigatorId);
        _writer.Write(m_entityId);
        _writer.Write(m_chance);
        _writer.Write(m_buffClassID);
        _writer.Write(m_isDebuff);
    }

    /// <summary>
    /// On a client, only entities that are not chunk observers run the action. On the server, an
    /// observer entity's request is relayed to nearby clients, and otherwise the server runs it.
    /// </summary>
    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }

        // Ids that do not resolve to an EntityAlive give null through the as cast, and the package
        // is dropped.
        EntityAlive entity = _world.GetEntity(m_entityId) as EntityAlive;
        if (entity != null)
        {
            if (_world.IsRemote())
            {
                if (!entity.bIsChunkObserver)
                {
                    // Execute rolls chance again here with Random.value and checks mutex buffs
                    // against this peer's state, so a 0.5 chance may fail on the receiver.
                    MultiBuffClassExecute(entity);
                }
            }
            else if (entity.bIsChunkObserver)
            {
                ResendToNearClients(_world);
            }
            else
            {
                MultiBuffClassExecute(entity);
            }
        }
    }

    /// <summary>
    /// Executes the buff class action on the target entity
    /// </summary>
    void MultiBuffClassExecute(EntityAlive entity)
    {
        // An unknown class id is ignored without error.
        MultiBuffClass buffClass = MultiBuffClass.FindClass(m_buffClassID);
        if (buffClass != null)
        {
            MultiBuffClassAction.Execute(m_instigatorId, buffClass, entity, m_chance, m_isDebuff);
        }
    }

    void ResendToNearClients(World world)
    {
        // Builds a new package that copies all five fields, rather than resending this one.
        world.m_ChunkManager.ResendPackageNearby(m_entityId, m_instigatorId, new NetPackage_MultiBuffClassActionExecute(m_instigatorId, m_entityId, m_buffClassID, m_chance, m_isDebuff));
    }

    public override int GetEstimatedPackageSize()
    {
        return 0;
    }
}
