/*
 * Hash map from int keys to objects, stored as singly linked buckets in an array whose length
 * stays a power of two. Hash scrambles a key, IndexFor picks its bucket, and new nodes go on the
 * bucket head; AddNode doubles the table once the count passes threshold. A HashSet mirrors the
 * keys for GetKeys.
 */
using System;
using System.Collections.Generic;

public class PathPointMap
{
    /// <summary>
    /// Threshold is capacity times this; 16 * 0.75 gives the initial 12.
    /// </summary>
    private const float LoadFactor = 0.75f;

    private HashNode[] table;

    private int count;

    private int threshold;

    private volatile int modCount;

    private HashSet<int> keys;

    public PathPointMap()
    {
        this.keys = new HashSet<int>();
        this.threshold = 12;
        this.table = new HashNode[16];
    }

    private static int Hash(int _value)
    {
        // Folds high bits down because IndexFor keeps only low bits; keys differing only above bit
        // 3 would otherwise collide in 16 slots.
        _value ^= (_value >> 20 ^ _value >> 12);
        return _value ^ _value >> 7 ^ _value >> 4;
    }

    private static int IndexFor(int _hash, int _length)
    {
        // Acts as a modulo only because the length is a power of two; hash 37 with length 16 gives
        // 37 & 15 = 5.
        return _hash & _length - 1;
    }

    public object Get(int _p)
    {
        int hash = PathPointMap.Hash(_p);
        // Returns null for a missing key and for a stored null value alike; ContainsKey tells them
        // apart.
        for (HashNode node = this.table[PathPointMap.IndexFor(hash, this.table.Length)]; node != null; node = node.next)
        {
            if (node.key == _p)
            {
                return node.value;
            }
        }
        return null;
    }

    public bool ContainsKey(int _item)
    {
        return this.GetNode(_item) != null;
    }

    private HashNode GetNode(int _key)
    {
        int hash = PathPointMap.Hash(_key);
        for (HashNode node = this.table[PathPointMap.IndexFor(hash, this.table.Length)]; node != null; node = node.next)
        {
            if (node.key == _key)
            {
                return node;
            }
        }
        return null;
    }

    public void Put(int _key, object _value)
    {
        this.keys.Add(_key);
        int hash = PathPointMap.Hash(_key);
        int index = PathPointMap.IndexFor(hash, this.table.Length);

        for (HashNode node = this.table[index]; node != null; node = node.next)
        {
            if (node.key == _key)
            {
                node.value = _value;
                return;
            }
        }
        this.modCount++;
        this.AddNode(hash, _key, _value, index);
    }

    private void Resize(int _newCapacity)
    {
        HashNode[] array = this.table;
        int num = array.Length;
        // At 2^30 buckets the table stops growing and the threshold is raised so no further resize
        // is tried.
        if (num == 1073741824)
        {
            this.threshold = int.MaxValue;
            return;
        }
        HashNode[] newTable = new HashNode[_newCapacity];
        this.Transfer(newTable);
        this.table = newTable;
        this.threshold = (int)((float)_newCapacity * LoadFactor);
    }

    private void Transfer(HashNode[] _newTable)
    {
        HashNode[] array = this.table;
        int num = _newTable.Length;
        for (int i = 0; i < array.Length; i++)
        {
            HashNode node = array[i];
            if (node != null)
            {
                // Each chain is relinked into the new table using the stored hash, which reverses
                // order among nodes landing in one bucket.
                array[i] = null;
                do
                {
                    HashNode next = node.next;
                    int index = PathPointMap.IndexFor(node.hash, num);
                    node.next = _newTable[index];
                    _newTable[index] = node;
                    node = next;
                }
                while (node != null);
            }
        }
    }

    public object Remove(int _key)
    {
        this.keys.Remove(_key);
        HashNode node = this.RemoveNode(_key);
        return (node != null) ? node.value : null;
    }

    private HashNode RemoveNode(int _key)
    {
        int hash = PathPointMap.Hash(_key);
        int index = PathPointMap.IndexFor(hash, this.table.Length);
        HashNode prev = this.table[index];
        HashNode node;
        HashNode next;
        for (node = prev; node != null; node = next)
        {
            next = node.next;
            if (node.key == _key)
            {
                this.modCount++;
                this.count--;
                // prev equals node only at the bucket head, where the table slot itself is
                // relinked.
                if (prev == node)
                {
                    this.table[index] = next;
                }
                else
                {
                    prev.next = next;
                }
                return node;
            }
            prev = node;
        }
        return node;
    }

    public void Clear()
    {
        this.modCount++;
        HashNode[] array = this.table;
        for (int i = 0; i < array.Length; i++)
        {
            // Buckets are emptied in place; the table keeps its grown size and threshold.
            array[i] = null;
        }
        this.count = 0;
        this.keys.Clear();
    }

    /// <summary>
    /// Visits every stored value in bucket order, not insertion order.
    /// </summary>
    public void map(Action<object> callback)
    {
        for (int i = 0; i < this.table.Length; i++)
        {
            for (HashNode node = this.table[i]; node != null; node = node.next)
            {
                callback(node.value);
            }
        }
    }

    private void AddNode(int _hash, int _key, object _value, int _index)
    {
        HashNode node = this.table[_index];
        this.table[_index] = new HashNode(_hash, _key, _value, node);
        // The comparison uses the count before this node, so with threshold 12 the table doubles
        // when the 13th node is added.
        if (this.count++ >= this.threshold)
        {
            this.Resize(2 * this.table.Length);
        }
    }

    public HashSet<int> GetKeys()
    {
        // Returns the live set, so callers see later changes.
        return this.keys;
    }

    public static int HashOf(int _v)
    {
        return PathPointMap.Hash(_v);
    }
}
