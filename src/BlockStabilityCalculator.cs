/*
 * Keeps a stability value for each block in the world, where 15 marks base support and each
 * structural block takes one less than the strongest structural neighbour that feeds it. When
 * support is lost, CollectUnsupportedBlocks zeroes the chain of blocks whose values descended from
 * the given position. It then re-floods values outward from each surviving neighbour that still
 * holds a higher value. RecalculateStability handles a placed block by either raising a whole
 * column to 15 or deriving one value from its neighbours and flooding outward. Both return the
 * positions they touched, duplicates included.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class BlockStabilityCalculator
{
    private GameWorld world;
    public BlockStabilityCalculator(GameWorld world)
    {
        this.world = world;
    }
    /// <summary>
    /// Works in two phases: setStabilities clears values and records candidate supports in
    /// inquireList, then each distinct candidate re-floods its neighbours. A candidate that was
    /// zeroed later in the first phase reads 0 here and is skipped.
    /// </summary>
    public IEnumerable<Vector3i> CollectUnsupportedBlocks(Vector3i _chPos)
    {
        int x = _chPos.x;
        int y = _chPos.y;
        int z = _chPos.z;

        List<Vector3i> inquireList = new List<Vector3i>();
        List<Vector3i> validList = new List<Vector3i>();
        setStabilities(x, y, z, inquireList, validList);

        foreach (Vector3i pos in inquireList.Distinct())
        {
            var stability = world.GetStability(pos.x, pos.y, pos.z);
            if (stability > 1) //only non-default values need processing
            {
                setStabilityNeighbors(pos.x,pos.y,pos.z,stability,validList);
            }
        }

        return validList;
    }

    public IEnumerable<Vector3i> RecalculateStability(Vector3i _pos, BlockValue _blockValue)
    {
        int x = _pos.x;
        int y = _pos.y;
        int z = _pos.z;

        List<Vector3i> validList = new List<Vector3i>();

        // A value of 15 one step lower in y means the new block rests on base support.
        int fStabilityAbove = world.GetStability(x, y - 1, z);
        if (fStabilityAbove == 15) //it was base support
        {
            // Walks upward in y through consecutive structural blocks, making each one base
            // support. The walk stops at the first empty (type 0) or non-structural block.
            while (world.GetBlock(x, y, z).type > 0 && !Block.BlocksById[world.GetBlock(x, y, z).type].Material.IsNonStructural)
            {
                world.SetStability(x, y, z, 15);
                validList.Add(new Vector3i(x, y, z));
                y++;
            }
            // Count is read once, so only the column entries are visited, even though
            // setStabilityNeighbors keeps appending to validList.
            for (var i = validList.Count - 1; i >= 0; i--)
            {
                Vector3i pos = validList[i];
                setStabilityNeighbors(pos.x,pos.y,pos.z,15,validList);
            }
        }
        else
        {
            // Example: a strongest neighbour of 9 gives 8. With every neighbour at 0 the stored
            // value is clamped to 0, while the unclamped -1 is passed on to the flood.
            var max = getHighestNeigborStability(_pos);
            var newStability = max - 1;
            world.SetStability(x, y, z, (byte)(newStability < 0 ? 0 : newStability));

            setStabilityNeighbors(x,y,z,newStability,validList);
        }
        return validList;
    }

    /// <summary>
    /// Returns the largest stability over Vector3i.AllDirections around the position, or 0 when
    /// none is above 0.
    /// </summary>
    private int getHighestNeigborStability(Vector3i par0)
    {
        int ret = 0;
        foreach (Vector3i vec in Vector3i.AllDirections)
        {
            Vector3i p = par0 + vec;
            var b = world.GetStability(p.x, p.y, p.z);
            if (b > ret) { ret = b; }
        }
        return ret;
    }

    /// <summary>
    /// Recursive clear: par3 collects neighbours that may still supply support, and par4 collects
    /// every position seen. Zeroing before recursing also marks the block as visited, because a
    /// zero value returns at once, so the recursion cannot cycle.
    /// </summary>
    private void setStabilities(int par0, int par1, int par2, List<Vector3i> par3, List<Vector3i> par4)
    {
        par4.Add(new Vector3i(par0, par1, par2));
        int stability = world.GetStability(par0, par1, par2);

        if (stability == 0)
        {
            return;
        }

        world.SetStability(par0, par1, par2, (byte)0);

        foreach (Vector3i v in Vector3i.AllDirections)
        {
            Vector3i v2 = v;
            int x = par0 + v2.x;
            int y = par1 + v2.y;
            int z = par2 + v2.z;
            Vector3i newVec = new Vector3i(x,y,z);
            par4.Add(newVec);
            var b = world.GetBlock(x, y, z).type;
            if (b > 0 && !Block.BlocksById[b].Material.IsNonStructural)
            {
                int nextStability = (stability -1);

                int ns = world.GetStability(x, y, z);

                if (ns == nextStability || (v2.Equals(Vector3i.up) && ns == 15) ) //if its the next down in stability or temp base support
                {
                    setStabilities(x, y, z, par3, par4); //continue processing
                }
                else if (ns > nextStability)
                {
                    // A neighbour higher than expected got its value from another source, so it is
                    // kept as a starting point for re-flooding.
                    par3.Add(newVec);
                }
            }
        }
    }

    /// <summary>
    /// Flood fill: each structural neighbour below par3 - 1 is raised to that value and recursed
    /// from, so values fall by one per step. For example, from 15 a neighbour at 10 becomes 14, and
    /// its own neighbours may become 13. Blocks are only ever raised, so the recursion ends.
    /// </summary>
    private void setStabilityNeighbors(int par0, int par1, int par2, int par3, List<Vector3i> par4)
    {
        foreach (Vector3i _v in Vector3i.AllDirections)
        {
            Vector3i v = _v;
            int x = par0 + v.x;
            int y = par1 + v.y;
            int z = par2 + v.z;
            par4.Add(new Vector3i(x, y, z));
            var b = world.GetBlock(x,y,z).type;
            if (b > 0 && !Block.BlocksById[b].Material.IsNonStructural)
            {
                var newNs = par3 - 1;
                var ns = world.GetStability(x, y, z);
                if (ns < newNs)
                {
                    world.SetStability(x, y, z, (byte) newNs);
                    setStabilityNeighbors(x, y, z, newNs, par4);
                }
            }
        }
    }
}
