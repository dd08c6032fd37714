/*
 * Network message sending a player's bag and belt item ids to the receiver's AI director. Each
 * list goes out as a 16-bit count followed by each ItemId, bag before belt, and Read must take
 * them back in that order. Process copies both lists into a new inventory value for
 * UpdatePlayerInventory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class NetPackage_PlayerInventory : Package
{

    private int entityId;
    /// <summary>
    /// SerializedPlayerInventory is a struct, which is why Read can set its fields without
    /// constructing it and Process can fill an unassigned local.
    /// </summary>
    private AIDirector.SerializedPlayerInventory inventory;

    public NetPackage_PlayerInventory()
    {
    }

    public NetPackage_PlayerInventory(EntityAlive entity, AIDirector.SerializedPlayerInventory inventory)
    {
        this.entityId = entity.entityId;
        this.inventory = inventory;
    }

    public override PackageType GetPackageType()
    {
        return PackageType.PlayerInventory;
    }

    public override int GetEstimatedPackageSize()
    {
        // A fixed 8 bytes plus 4 per item; 3 bag and 2 belt items give 8 + 12 + 8 = 28.
        int result = 2 + 2 + 4;
        if (this.inventory.bag != null)
        {
            result += 4 * this.inventory.bag.Count;
        }
        if (this.inventory.belt != null)
        {
            result += 4 * this.inventory.belt.Count;
        }
        return result;
    }

    public override void Read(BinaryReader _reader)
    {
        this.entityId = _reader.ReadInt32();
        this.inventory.bag = NetPackage_PlayerInventory.ReadInventorySet(_reader);
        this.inventory.belt = NetPackage_PlayerInventory.ReadInventorySet(_reader);
    }

    public override void Write(BinaryWriter _writer)
    {
        base.Write(_writer);
        _writer.Write(this.entityId);
        NetPackage_PlayerInventory.WriteInventorySet(_writer, this.inventory.bag);
        NetPackage_PlayerInventory.WriteInventorySet(_writer, this.inventory.belt);
    }

    public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
    {
        if (_world == null)
        {
            return;
        }
        // Without an AI director the inventory is dropped silently.
        if (_world.aiDirector != null)
        {                
            AIDirector.SerializedPlayerInventory playerInventory;
            playerInventory.bag = inventory.bag;
            playerInventory.belt = inventory.belt;
            _world.aiDirector.UpdatePlayerInventory(this.entityId, playerInventory);
        }
    }

    private static List<AIDirector.SerializedPlayerInventory.ItemId> ReadInventorySet(BinaryReader stream)
    {
        List<AIDirector.SerializedPlayerInventory.ItemId> list = null;
        // A count of zero yields null rather than an empty list.
        int num = (int)stream.ReadInt16();
        for (int i = 0; i < num; i++)
        {
            if (list == null)
            {
                list = new List<AIDirector.SerializedPlayerInventory.ItemId>();
            }
            list.Add(AIDirector.SerializedPlayerInventory.ItemId.Read(stream));
        }
        return list;
    }

    private static void WriteInventorySet(BinaryWriter _writer, List<AIDirector.SerializedPlayerInventory.ItemId> _items)
    {
        // Null and empty lists both write a count of 0, which reads back as null.
        int num = (_items != null) ? _items.Count : 0;
        // Cast to short to match the ReadInt16 in ReadInventorySet.
        _writer.Write((short)num);
        if (num > 0)
        {
            using (List<AIDirector.SerializedPlayerInventory.ItemId>.Enumerator enumerator = _items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    AIDirector.SerializedPlayerInventory.ItemId itemId = enumerator.Current;
                    itemId.Write(_writer);
                }
            }
        }
    }
}
