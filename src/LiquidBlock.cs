/*
 * Simulates flowing liquid by keeping a level in each cell: 0 is a source, 1 to 7 spread sideways,
 * and 8 or more marks liquid falling from above. Each update in OnBlockPlaced recomputes the level
 * from the four horizontal neighbours and the cell above. It then dries up, reschedules or turns
 * into the static variant. Finally it pours downward, or spreads toward the nearest drop found by
 * a short path search. The neighbour scan and the search share instance fields, so their results
 * hold only until the next call.
 */
using UnityEngine;

public class LiquidBlock : ConnectableBlock
{
    /// <summary>
    /// Levels at or above this mean falling liquid; sideways spread stops before reaching it.
    /// </summary>
    private const int MaxFlowLevel = 8;
    /// <summary>
    /// Block that replaces a settled cell, set by ResolveSiblingBlock; it is air when LiquidStatic
    /// is absent.
    /// </summary>
    private BlockValue staticBlockValue;
    /// <summary>
    /// Number of neighbouring sources seen by the last GetSmallestNeighborLevel scan; it is reset
    /// before each scan.
    /// </summary>
    private int adjacentSourceCount;
    /// <summary>
    /// Reused result array of GetOptimalFlowDirections, indexed 0 for -x, 1 for +x, 2 for -z and 3
    /// for +z.
    /// </summary>
    private bool[] flowDirections;
    /// <summary>
    /// Cost of each direction from the last search; 1000 means no drop within reach.
    /// </summary>
    private int[] flowCosts;

    public LiquidBlock()
    {
        adjacentSourceCount = 0;
        flowDirections = new bool[4];
        flowCosts = new int[4];
    }

    public override void ResolveSiblingBlock()
    {
        base.ResolveSiblingBlock();
        if (Properties.Values.ContainsKey("LiquidStatic"))
        {
            staticBlockValue = ItemBase.GetItem(Properties.Values["LiquidStatic"]).ToBlockValue();
        }
        else
        {
            staticBlockValue = BlockValue.Air;
        }
    }

    public virtual byte GetFlowStep()
    {
        // How much the level grows per sideways step; with 1, a source spreads through levels 1 to
        // 7, seven cells out.
        return 1;
    }

    private void MakeStatic(GameWorld world, int x, int y, int z, BlockValue blockValue)
    {
        // Meta is read from the world, not from blockValue, and copied into the shared
        // staticBlockValue before it is written.
        int meta = world.GetBlock(x, y, z).Meta;
        staticBlockValue.Meta = (byte)meta;
        world.SetBlockRPC(new Vector3i(x, y, z), staticBlockValue);
    }

    private int GetSmallestNeighborLevel(GameWorld world, Vector3i pos)
    {
        // -100 means no liquid neighbour yet, and it is returned unchanged when none of the four
        // cells holds liquid.
        int smallest = -100;
        smallest = GetSmallerLevel(world, pos.x - 1, pos.y, pos.z, smallest);
        smallest = GetSmallerLevel(world, pos.x + 1, pos.y, pos.z, smallest);
        smallest = GetSmallerLevel(world, pos.x, pos.y, pos.z - 1, smallest);
        smallest = GetSmallerLevel(world, pos.x, pos.y, pos.z + 1, smallest);
        return smallest;
    }

    public override void OnBlockPlaced(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        byte flowStep = GetFlowStep();
        bool settle = true;
        int x = _blockPos.x;
        int y = _blockPos.y;
        int z = _blockPos.z;
        Vector3i belowPos = _blockPos - Vector3i.up;
        BlockValue below = _world.GetBlock(belowPos);
        // Zero or below means a source or a non-liquid state, which settles at once.
        int level = GetConnectionState(_world, _blockPos.x, _blockPos.y, _blockPos.z, _blockValue);
        if (level <= 0)
        {
            MakeStatic(_world, x, y, z, _blockValue);
        }
        else
        {
            adjacentSourceCount = 0;
            int smallest = GetSmallestNeighborLevel(_world, _blockPos);
            // For example, a smallest neighbour level of 2 with step 1 gives 3; a falling
            // neighbour counts as 0, giving 1.
            int newLevel = smallest + flowStep;
            // Reaching MaxFlowLevel, or having no liquid neighbour (smallest still -100), marks
            // the cell to dry up.
            if (newLevel >= MaxFlowLevel || smallest < 0)
            {
                newLevel = -1;
            }
            BlockValue above = _world.GetBlock(x, y + 1, z);
            // Liquid above overrides the sideways result: a falling level is kept, and a level
            // such as 3 becomes 11, which marks this cell as falling.
            if (GetConnectionState(_world, x, y + 1, z, above) >= 0)
            {
                int aboveLevel = GetConnectionState(_world, x, y + 1, z, above);
                if (aboveLevel >= MaxFlowLevel)
                {
                    newLevel = aboveLevel;
                }
                else
                {
                    newLevel = aboveLevel + MaxFlowLevel;
                }
            }
            // Only water with two or more adjacent sources becomes a new source, and only when it
            // rests on a solid block or on a source of the same material.
            if (adjacentSourceCount >= 2 && Material == BlockMaterial.WaterMaterial)
            {
                if (Block.BlocksById[below.Type].Shape.IsSolid)
                {
                    newLevel = 0;
                }
                else if (Block.BlocksById[below.Type].Material == Material && below.Meta == 0)
                {
                    newLevel = 0;
                }
            }
            // A changed level is written back and rescheduled so the cell updates again; an
            // unchanged level settles into the static block, because settle is always true.
            if (newLevel != level)
            {
                level = newLevel;
                if (level < 0)
                {
                    _world.SetBlockRPC(_blockPos, BlockValue.Air);
                }
                else
                {
                    BlockValue current = _world.GetBlock(x, y, z);
                    current.Meta = (byte)level;
                    _world.SetBlockRPC(_blockPos, current);
                    _world.GetWBT().AddScheduledBlockUpdate(0, _blockPos, BlockId, GetTickDelay());
                }
            }
            else if (settle)
            {
                MakeStatic(_world, x, y, z, _blockValue);
            }
        }
        // Uses the value below as read before the update; when that cell can be taken, liquid
        // pours into it as a falling level, so level 2 becomes 10 below.
        if (CanDisplace(_world, x, y - 1, z, below))
        {
            if (level >= MaxFlowLevel)
            {
                BlockValue falling = new BlockValue((uint)BlockId);
                falling.Meta = (byte)level;
                _world.SetBlockRPC(belowPos, falling);
            }
            else if (level >= 0)
            {
                BlockValue falling = new BlockValue((uint)BlockId);
                falling.Meta = (byte)(level + MaxFlowLevel);
                _world.SetBlockRPC(belowPos, falling);
            }
        }
        else if (level >= 0)
        {
            // Sideways spread happens only from a source or when the cell below blocks flow.
            if (level == 0 || BlocksFlow(_world, x, y - 1, z))
            {
                bool[] directions = GetOptimalFlowDirections(_world, x, y, z);
                int spreadLevel = level + flowStep;
                // Falling liquid spreads as level 1, like a source; a spread level that would
                // reach 8 ends the update here.
                if (level >= MaxFlowLevel)
                {
                    spreadLevel = 1;
                }
                if (spreadLevel >= MaxFlowLevel)
                {
                    return;
                }
                // Every direction tied for the lowest cost receives liquid.
                if (directions[0])
                {
                    FlowInto(_world, x - 1, y, z, spreadLevel);
                }
                if (directions[1])
                {
                    FlowInto(_world, x + 1, y, z, spreadLevel);
                }
                if (directions[2])
                {
                    FlowInto(_world, x, y, z - 1, spreadLevel);
                }
                if (directions[3])
                {
                    FlowInto(_world, x, y, z + 1, spreadLevel);
                }
            }
        }
    }

    private void FlowInto(GameWorld world, int x, int y, int z, int level)
    {
        // Cells already holding this material or lava, and cells that block flow, are left alone.
        if (CanDisplace(world, x, y, z, world.GetBlock(x, y, z)))
        {
            BlockValue flowing = new BlockValue((uint)BlockId);
            flowing.Meta = (byte)level;
            world.SetBlockRPC(new Vector3i(x, y, z), flowing);
        }
    }

    /// <summary>
    /// Depth-limited search for the nearest drop. It returns the depth at which a neighbour has
    /// open space below, recursing no deeper than depth 4, or 1000 when no drop is found.
    /// </summary>
    private int CalculateFlowCost(GameWorld world, int x, int y, int z, int depth, int fromDirection)
    {
        int minCost = 1000;
        for (int dir = 0; dir < 4; dir++)
        {
            // Skips the direction that leads back to the cell just searched from; 0 and 1, and 2
            // and 3, are opposite pairs.
            if (dir == 0 && fromDirection == 1 || dir == 1 && fromDirection == 0 || dir == 2 && fromDirection == 3 || dir == 3 && fromDirection == 2)
            {
                continue;
            }
            int nx = x;
            int ny = y;
            int nz = z;
            if (dir == 0)
            {
                nx--;
            }
            if (dir == 1)
            {
                nx++;
            }
            if (dir == 2)
            {
                nz--;
            }
            if (dir == 3)
            {
                nz++;
            }
            // Blocked cells and sources of the same material are not paths.
            if (BlocksFlow(world, nx, ny, nz) || Block.BlocksById[world.GetBlock(nx, ny, nz).Type].Material == Material && world.GetBlock(nx, ny, nz).Meta == 0)
            {
                continue;
            }
            if (!BlocksFlow(world, nx, ny - 1, nz))
            {
                // Returning at once is exact, since any deeper path costs at least depth + 1.
                return depth;
            }
            if (depth >= 4)
            {
                continue;
            }
            int cost = CalculateFlowCost(world, nx, ny, nz, depth + 1, dir);
            if (cost < minCost)
            {
                minCost = cost;
            }
        }
        return minCost;
    }

    private bool[] GetOptimalFlowDirections(GameWorld world, int x, int y, int z)
    {
        for (int dir = 0; dir < 4; dir++)
        {
            flowCosts[dir] = 1000;
            int nx = x;
            int ny = y;
            int nz = z;
            if (dir == 0)
            {
                nx--;
            }
            if (dir == 1)
            {
                nx++;
            }
            if (dir == 2)
            {
                nz--;
            }
            if (dir == 3)
            {
                nz++;
            }
            if (BlocksFlow(world, nx, ny, nz) || Block.BlocksById[world.GetBlock(nx, ny, nz).Type].Material == Material && world.GetBlock(nx, ny, nz).Meta == 0)
            {
                continue;
            }
            if (!BlocksFlow(world, nx, ny - 1, nz))
            {
                // An open drop right beside the cell costs 0; otherwise the search starts at depth
                // 1, so a drop two cells west gives direction 0 a cost of 1.
                flowCosts[dir] = 0;
            }
            else
            {
                flowCosts[dir] = CalculateFlowCost(world, nx, ny, nz, 1, dir);
            }
        }
        // If every direction costs 1000, all four are marked, and FlowInto's displacement check
        // filters them.
        int minCost = flowCosts[0];
        for (int dir = 1; dir < 4; dir++)
        {
            if (flowCosts[dir] < minCost)
            {
                minCost = flowCosts[dir];
            }
        }
        for (int dir = 0; dir < 4; dir++)
        {
            flowDirections[dir] = flowCosts[dir] == minCost;
        }
        // Returns the shared array, so the next call overwrites this result.
        return flowDirections;
    }

    private bool BlocksFlow(GameWorld world, int x, int y, int z)
    {
        BlockValue blockValue = world.GetBlock(x, y, z);
        int type = blockValue.Type;
        // Type 0 is air, which never blocks flow.
        if (type == 0)
        {
            return false;
        }
        Block block = Block.BlocksById[type];
        return block.IsMovementBlockedBySides(blockValue, BlockFaceFlag.None);
    }

    private int GetSmallerLevel(GameWorld world, int x, int y, int z, int current)
    {
        BlockValue blockValue = world.GetBlock(x, y, z);
        int level = GetConnectionState(world, x, y, z, blockValue);
        // Non-liquid cells leave the current minimum unchanged.
        if (level < 0)
        {
            return current;
        }
        if (level == 0)
        {
            adjacentSourceCount++;
        }
        if (level >= MaxFlowLevel)
        {
            // Falling liquid counts as level 0 for the minimum but is not counted as a source.
            level = 0;
        }
        // A negative current means nothing has been found yet, so level is taken; current 3 with
        // level 2 gives 2.
        return current >= 0 && level >= current ? current : level;
    }

    private bool CanDisplace(GameWorld world, int x, int y, int z, BlockValue blockValue)
    {
        BlockMaterial material = Block.BlocksById[blockValue.Type].Material;
        // Liquid never displaces its own material or lava; any other block is displaced only if it
        // does not block flow.
        if (material == Material)
        {
            return false;
        }
        if (material == BlockMaterial.LavaMaterial)
        {
            return false;
        }
        return !BlocksFlow(world, x, y, z);
    }

    public override void OnBlockAddedToChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockAddedToChunk(_world, _chunk, _blockPos, _blockValue);
        // Only cells holding this block's own id are scheduled for an update after GetTickDelay.
        if (_blockValue.Type == BlockId)
        {
            _world.GetWBT().AddScheduledBlockUpdate(_chunk.ClrIdx, _blockPos, BlockId, GetTickDelay());
        }
    }
}
