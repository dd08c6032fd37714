/*
 * Holds one 16x16 layer of 32-bit block values, plus a stability byte for each cell. Each value is
 * split into a low 16-bit array that always exists and a high 16-bit array that is allocated only
 * when some value needs its upper half. SetAt keeps the non-empty and force-enabled block counts
 * and the shared-terrain flag up to date as cells change. Read and Write move the grid in a
 * little-endian layout, and Read rebuilds the shared-terrain flag from the loaded cells. The class
 * is pooled through IMemoryPoolableObject, and Reset clears the arrays and counts so an instance
 * can be reused.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class ChunkCoordinates : IMemoryPoolableObject
{
    /// <summary>
    /// Low 16 bits of each cell's value, indexed by x + (z &lt;&lt; sizeXBits).
    /// </summary>
    private ushort[] blocksLow;

    /// <summary>
    /// Upper 16 bits of each cell, or null when every cell's upper half is zero; readers then treat
    /// the high half as 0.
    /// </summary>
    private ushort[] blocksHigh;

    private SmartArray stability;

    private int sizeXBits;

    private int sizeZBits;

    /// <summary>
    /// True while every cell shares the same Shape.IsTerrain() result; that shared result is held
    /// in sameSolidState.
    /// </summary>
    private bool hasSameSolidState;

    private bool sameSolidState;

    /// <summary>
    /// Number of cells with a nonzero type; SetAt updates it only when Block.BlocksById is set, and
    /// RecalculateCounts rebuilds it.
    /// </summary>
    private int blockCount;

    private int solidBlockCount;

    public static int InstanceCount;
    public ChunkCoordinates()
    {
        sizeXBits = 4;
        sizeZBits = 4;
        int sizeX = 1 << sizeXBits;
        int sizeZ = 1 << sizeZBits;
        blocksLow = new ushort[sizeX * sizeZ];
        hasSameSolidState = true;
        sameSolidState = false;
        // Stability is a flat x-by-z grid, so the SmartArray has a zero-bit middle axis and every
        // access passes 0 for it.
        stability = new SmartArray(sizeXBits, 0, sizeZBits);
    }

    public static int GetPoolSize()
    {
        return 1024;
    }

    public BlockValue GetAt(int _x, int _y)
    {
        // Joins the two halves, so high 0x0001 and low 0x0005 give 0x00010005; with no high array
        // the value is just the low half.
        uint fullBlock = (uint)((blocksHigh != null) ? (blocksHigh[_x + (_y << sizeXBits)] << 16 | blocksLow[_x + (_y << sizeXBits)]) : blocksLow[_x + (_y << sizeXBits)]);

        return new BlockValue(fullBlock);
    }

    public BlockValue GetAt(int _offs)
    {
        uint fullBlock = (uint)((blocksHigh != null) ? (blocksHigh[_offs] << 16 | blocksLow[_offs]) : blocksLow[_offs]);

        return new BlockValue(fullBlock);
    }

    public void SetAt(int _x, int _y, uint _fullBlock)
    {
        // Example: x=3, y=2 gives offset 3 + (2 << 4) = 35.
        SetAt(_x + (_y << sizeXBits), _fullBlock);
    }

    public void SetAt(int _offs, uint _fullBlock)
    {
        // The old type is read before the overwrite so the count changes below can compare old and
        // new.
        uint oldId = blocksLow[_offs] & BlockValue.TypeMask;
        blocksLow[_offs] = (ushort)(_fullBlock & 65535u);
        // Upper-half bits force the high array into existence; once allocated it stays, holding
        // zeros, until Reset or a Read without high data.
        if ((_fullBlock & 4294901760u) != 0u)
        {
            if (blocksHigh == null)
            {
                blocksHigh = new ushort[(1 << sizeXBits) * (1 << sizeZBits)];
            }

            blocksHigh[_offs] = (ushort)(_fullBlock >> 16 & 65535u);
        }
        else if (blocksHigh != null)
        {
            blocksHigh[_offs] = 0;
        }

        // Without the block table, only the raw value is stored and the counts and terrain flag
        // are left unchanged.
        if (Block.BlocksById == null)
        {
            return;
        }

        uint newId = _fullBlock & BlockValue.TypeMask;
        Block oldBlock = Block.BlocksById[oldId];
        Block newBlock = Block.BlocksById[newId];
        // An empty-to-filled change adds to both counts, and a filled-to-empty change subtracts.
        // Between two non-empty types, only a change in GetForceEnabled moves solidBlockCount.
        if (oldId == 0u && newId != 0u)
        {
            blockCount++;
            if (newBlock != null && newBlock.GetForceEnabled())
            {
                solidBlockCount++;
            }
        }
        else if (oldId != 0u && newId == 0u)
        {
            blockCount--;
            if (oldBlock != null && oldBlock.GetForceEnabled())
            {
                solidBlockCount--;
            }
        }
        else if (oldBlock != null && oldBlock.GetForceEnabled() && newBlock != null && !newBlock.GetForceEnabled())
        {
            solidBlockCount--;
        }
        else if (oldBlock != null && !oldBlock.GetForceEnabled() && newBlock != null && newBlock.GetForceEnabled())
        {
            solidBlockCount++;
        }

        // This check can only clear the flag; only CheckSameSolidState sets it back to true.
        if (hasSameSolidState && newBlock.Shape.IsTerrain() != sameSolidState)
        {
            hasSameSolidState = false;
        }
    }

    public byte GetStabilityAt(int _x, int _y)
    {
        return stability.get(_x, 0, _y);
    }

    public void SetStabilityAt(int _x, int _y, byte _v)
    {
        stability.set(_x, 0, _y, _v);
    }

    public void Reset()
    {
        // hasSameSolidState and sameSolidState keep their values here; Read calls
        // CheckSameSolidState to recompute them.
        Array.Clear(blocksLow, 0, blocksLow.Length);
        blocksHigh = null;
        stability.clear();
        blockCount = 0;
        solidBlockCount = 0;
    }

    public void Cleanup()
    {
    }

    public void ClearStability()
    {
        stability.clear();
    }

    public static int ToLocalIndex(int _x, int _z)
    {
        // Coordinates are wrapped to 0..15, so x=17 maps to 1 and x=-1 maps to 15 before packing.
        return (_x & 15) + ((_z & 15) << 4);
    }

    public static int GetLocalX(int _offset)
    {
        return _offset & 15;
    }

    public static int GetLocalZ(int _offset)
    {
        // Example: offset 35 >> 4 gives z=2, and 35 & 15 gives x=3.
        return _offset >> 4;
    }

    /// <summary>
    /// Rebuilds both counts by scanning every cell. Read does not touch the counts, so this is how
    /// they are brought back in line after loading.
    /// </summary>
    public void RecalculateCounts()
    {
        blockCount = 0;
        solidBlockCount = 0;
        int sizeX = 1 << sizeXBits;
        int sizeZ = 1 << sizeZBits;
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeZ; j++)
            {
                int blockId = GetAt(i, j).type;
                if (blockId <= 0)
                {
                    continue;
                }

                blockCount++;
                if (Block.BlocksById[blockId].GetForceEnabled())
                {
                    solidBlockCount++;
                }
            }
        }
    }

    public int GetSolidBlockCount()
    {
        return solidBlockCount;
    }

    public bool HasSameSolidState()
    {
        return hasSameSolidState;
    }

    public bool GetSameSolidState()
    {
        return sameSolidState;
    }

    public void Read(BinaryReader stream, BinaryFormatter formatter, uint _version, bool _bNetworkRead, byte[] _tempReadBuf)
    {
        // From format 19 on, the block data is 512 bytes of low halves, then a flag, then 512
        // bytes of high halves when the flag is true. _tempReadBuf must hold at least that many
        // bytes.
        if (_version >= 19u)
        {
            stream.Read(_tempReadBuf, 0, (1 << sizeXBits) * (1 << sizeZBits) * 2);
            for (int i = 0; i < blocksLow.Length; i++)
            {
                ushort lowValue = (ushort)(_tempReadBuf[i * 2] | (_tempReadBuf[i * 2 + 1] << 8));
                blocksLow[i] = lowValue;
            }

            bool hasHighValues = stream.ReadBoolean();
            if (hasHighValues)
            {
                if (blocksHigh == null)
                {
                    blocksHigh = new ushort[(1 << sizeXBits) * (1 << sizeZBits)];
                }

                stream.Read(_tempReadBuf, 0, (1 << sizeXBits) * (1 << sizeZBits) * 2);
                for (int j = 0; j < blocksHigh.Length; j++)
                {
                    ushort highValue = (ushort)(_tempReadBuf[j * 2] | (_tempReadBuf[j * 2 + 1] << 8));
                    blocksHigh[j] = highValue;
                }
            }
            else
            {
                blocksHigh = null;
            }
        }
        else if (_version >= 5u && _version < 19u)
        {
            // Formats 5 to 18 store one 4-byte little-endian value per cell (1024 bytes), which is
            // split into the two halves here. Below format 5, no block data is read.
            stream.Read(_tempReadBuf, 0, (1 << sizeXBits) * (1 << sizeZBits) * 4);
            for (int k = 0; k < blocksLow.Length; k++)
            {
                uint fullBlock = (uint)(_tempReadBuf[k * 4] | (_tempReadBuf[k * 4 + 1] << 8) | (_tempReadBuf[k * 4 + 2] << 16) | (_tempReadBuf[k * 4 + 3] << 24));
                blocksLow[k] = (ushort)(fullBlock & 65535u);
                if ((fullBlock & 4294901760u) != 0u)
                {
                    if (blocksHigh == null)
                    {
                        blocksHigh = new ushort[(1 << sizeXBits) * (1 << sizeZBits)];
                    }

                    blocksHigh[k] = (ushort)(fullBlock >> 16 & 65535u);
                }
                else if (blocksHigh != null)
                {
                    blocksHigh[k] = 0;
                }
            }
        }

        // Formats 9 to 17 store stability as 256 raw bytes with x varying fastest. Network reads
        // carry no stability at all.
        if (_version > 8u && _version < 18u && !_bNetworkRead)
        {
            byte[] stabilityBytes = new byte[16 * 16];
            stream.Read(stabilityBytes, 0, stabilityBytes.Length);
            for (int l = 0; l < 16; l++)
            {
                for (int m = 0; m < 16; m++)
                {
                    stability.set(l, 0, m, stabilityBytes[l + m * 16]);
                }
            }
        }

        if (_version >= 18u && !_bNetworkRead)
        {
            stability.read(stream);
        }

        // Recomputes the shared-terrain flag from the cells just loaded; blockCount and
        // solidBlockCount are left as they were.
        CheckSameSolidState();
    }

    public void Write(BinaryWriter _bw, BinaryFormatter formatter, bool _bNetworkWrite, byte[] _tempSaveBuf)
    {
        // Always writes the format-19 block layout: low halves, a has-high flag, then high halves
        // when present.
        for (int i = 0; i < blocksLow.Length; i++)
        {
            uint lowValue = blocksLow[i];
            _tempSaveBuf[i * 2] = (byte)(lowValue & 255u);
            _tempSaveBuf[i * 2 + 1] = (byte)(lowValue >> 8 & 255u);
        }

        _bw.Write(_tempSaveBuf, 0, blocksLow.Length * 2);
        _bw.Write(!(blocksHigh == null));
        if (blocksHigh != null)
        {
            for (int j = 0; j < blocksHigh.Length; j++)
            {
                uint highValue = blocksHigh[j];
                _tempSaveBuf[j * 2] = (byte)(highValue & 255u);
                _tempSaveBuf[j * 2 + 1] = (byte)(highValue >> 8 & 255u);
            }

            _bw.Write(_tempSaveBuf, 0, blocksHigh.Length * 2);
        }

        // Stability is left out for network writes, so the reader must pass the same network flag
        // to Read.
        if (!_bNetworkWrite)
        {
            stability.write(_bw);
        }
    }

    public void CheckSameSolidState()
    {
        hasSameSolidState = true;
        // Takes cell 0 as the reference and clears the flag at the first cell whose IsTerrain()
        // result differs.
        sameSolidState = Block.BlocksById[blocksLow[0] & BlockValue.TypeMask].Shape.IsTerrain();
        for (int i = 0; i < blocksLow.Length; i++)
        {
            if (Block.BlocksById[blocksLow[i] & BlockValue.TypeMask].Shape.IsTerrain() != sameSolidState)
            {
                hasSameSolidState = false;
                break;
            }
        }
    }

    public int GetMemoryUsage()
    {
        // The sum of both arrays' byte sizes, the packed stability size, and a fixed 22 bytes.
        return blocksLow.Length * 2 + ((blocksHigh != null) ? blocksHigh.Length * 2 : 0) + stability.sizePacked() + 20 + 2;
    }
}
