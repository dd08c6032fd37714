/*
 * Plans a route for an entity through the block world with an A* search. It returns the full route
 * to the target, a partial route to the nearest point reached, or null. Each public Calculate call
 * turns its target into block coordinates and runs CalculatePath. CalculatePath resets the
 * open-set heap and the point cache, fixes the start cell and the entity's footprint size, then
 * runs FindPath. FindPath pops the cheapest point and asks GetNeighbors for walk, ladder and
 * wall-climb moves, which CheckClearance tests against the footprint. The cache holds one
 * PathPoint per cell, so cost, parent, visited flag and step offset are shared across the whole
 * search.
 */
using System;
using UnityEngine;

namespace Legacy
{
        /// <summary>
        /// Fields hold the state of one search at a time: CalculatePath clears the heap and the
        /// point cache at its start, and avoidWater and shouldBreakWalls are changed for the length
        /// of a search.
        /// </summary>
        public class PathFinder
        {
                /// <summary>
                /// The neighbor buffer has 32 slots. One expansion adds at most 4 walk points, 2
                /// ladder points and 8 wall-climb points (two per side), 14 in all, so the buffer
                /// never overflows.
                /// </summary>
                public PathFinder(IBlockAccess _ba, bool _bDr, bool _bMvBl, bool _bWa, bool _bDrn, bool _canClimbLadders, bool _bCanClimbWalls)
                {
                this.openSet = new NodeHeap();
                this.pointMap = new PathPointMap();
                this.neighbors = new PathPoint[32];
                this.blockAccess = _ba;
                this.canOpenDoors = _bDr;
                this.canPassDoorsAndWindows = _bMvBl;
                this.avoidWater = _bWa;
                this.canDrown = _bDrn;
                this.canClimbWalls = _bCanClimbWalls;
                this.canClimbLadders = _canClimbLadders;
                }

                /// <summary>
                /// Aims at the target entity's feet: the x and z of its position and the bottom of
                /// its bounding box, not its centre height.
                /// </summary>
                public PathEntity Calculate(EntityAlive _fromEntity, EntityAlive _toEntity, float _distance, bool _shouldBreakWalls)
                {
                return this.CalculatePath(_fromEntity, _toEntity.position.x, _toEntity.boundingBox.min.y, _toEntity.position.z, _distance, _shouldBreakWalls);
                }

                /// <summary>
                /// Adds 0.5 to each coordinate so the target sits mid-block. For example, x 7
                /// becomes 7.5; CalculatePath then subtracts half the width, so width 0.6 gives 7.2
                /// and block 7, while width 1.2 gives 6.9 and block 6.
                /// </summary>
                public PathEntity Calculate(EntityAlive _entity, int _x, int _y, int _z, float _distance, bool _shouldBreakWalls)
                {
                return this.CalculatePath(_entity, (float)_x + 0.5f, (float)_y + 0.5f, (float)_z + 0.5f, _distance, _shouldBreakWalls);
                }

                /// <summary>
                /// Hands every PathPoint now held in the point cache back through Release.
                /// </summary>
                public void Destruct()
                {
                this.pointMap.map(obj => (obj as PathPoint).Release());
                }

                /// <summary>
                /// Rebuilds the search state, picks the start cell, the target cell and the
                /// footprint, and runs FindPath. A start in water changes avoidWater only for the
                /// length of this call.
                /// </summary>
                private PathEntity CalculatePath(EntityAlive entity, double targetX, double targetY, double targetZ, float maxDistance, bool breakWalls)
                {
                this.openSet.Clear();
                this.pointMap.Clear();
                // Saved before the water branch can change it and restored once FindPath returns,
                // so a swimming start does not change later searches.
                bool savedAvoidWater = this.avoidWater;
                int startY = GameUtils.FloorToIntDouble(entity.boundingBox.min.y + 0.5);
                // For an entity that can drown and is in water, the start moves up its column to
                // the first non-liquid block. For example, feet at y 10 with liquid at 10 and 11
                // gives startY 12. avoidWater is switched off so CheckClearance does not reject
                // the liquid cells around it.
                if (this.canDrown && entity.IsInWater())
                {
                    startY = (int)entity.boundingBox.min.y;
                    int type = this.blockAccess.GetBlock(GameUtils.FloorToInt(entity.position.x), startY, GameUtils.FloorToInt(entity.position.z)).type;
                    while (Block.BlocksById[type].Material.IsLiquid)
                    {
                        startY++;
                        type = this.blockAccess.GetBlock(GameUtils.FloorToInt(entity.position.x), startY, GameUtils.FloorToInt(entity.position.z)).type;
                    }
                    savedAvoidWater = this.avoidWater;
                    this.avoidWater = false;
                }
                else
                {
                    // Rounds the feet height to the nearest block: min y 10.4 gives 10, and 10.6
                    // gives 11.
                    startY = GameUtils.FloorToIntDouble(entity.boundingBox.min.y + 0.5);
                }
                // start and target are fetched with a null target, so the maxDistance cut-off in
                // GetPointWithOffset can never drop them.
                PathPoint start = this.GetPoint(GameUtils.FloorToInt(entity.boundingBox.min.x), startY, GameUtils.FloorToInt(entity.boundingBox.min.z), BlockFace.None, 0f, null, 0f);
                // Subtracting half the width and depth turns the target's centre into a min
                // corner. This matches start, which uses the bounding box's min x and z, so both
                // describe the footprint the same way.
                PathPoint target = this.GetPoint(GameUtils.FloorToIntDouble(targetX - (double)(entity.width / 2f)), GameUtils.FloorToIntDouble(targetY), GameUtils.FloorToIntDouble(targetZ - (double)(entity.depth / 2f)), BlockFace.None, 0f, null, 0f);
                // size carries the footprint in whole blocks, each dimension floored after adding
                // one. Width 0.6 gives 1, height 1.8 gives 2, and width 1.2 gives 2.
                // CheckClearance and AddWalkNeighbors read it as cell counts.
                PathPoint size = PathPoint.Allocate(GameUtils.FloorToInt(entity.width + 1f), GameUtils.FloorToInt(entity.height + 1f), GameUtils.FloorToInt(entity.depth + 1f));
                // FindPath sets shouldBreakWalls from breakWalls, and the value stays on the
                // instance after the call.
                PathEntity result = this.FindPath(entity, start, target, size, maxDistance, breakWalls);
                this.avoidWater = savedAvoidWater;
                return result;
                }

                /// <summary>
                /// A* over PathPoints: gCost is the distance walked so far, hCost is the straight
                /// distance to target, and fCost is their sum and orders the heap. The loop also
                /// tracks the point nearest to target, so a failed search can still return a
                /// partial route.
                /// </summary>
                private PathEntity FindPath(EntityAlive entity, PathPoint start, PathPoint target, PathPoint size, float maxDistance, bool breakWalls)
                {
                start.gCost = 0f;
                start.hCost = start.DistanceTo3d(target);
                start.fCost = start.hCost;
                start.offset = Vector3.zero;
                this.shouldBreakWalls = breakWalls;
                // A climbing entity's start gets the same marks that ladder and wall-climb points
                // get: isAbove, isClosed, and its current yaw in extraCost.
                start.isAbove = entity.Climbing;
                if (entity.Climbing)
                {
                    start.isClosed = true;
                    start.extraCost = entity.rotation.y;
                }
                // Only the start offset is adjusted here. If the start cell is solid, blocks
                // movement and the footprint fits one block higher, the start offset is lifted by
                // 1.
                BlockValue block = this.blockAccess.GetBlock(start.x, start.y, start.z);
                if (block.type > 0)
                {
                    Block blockClass = Block.BlocksById[block.type];
                    if (blockClass.IsMovementBlocked(block, BlockFace.None))
                    {
                        int clearance = this.CheckClearance(entity, start, start.x, start.y + 1, start.z, size, BlockFace.None);
                        if (clearance == 1)
                        {
                            start.offset = new Vector3(0f, 1f, 0f);
                        }
                    }
                }
                else
                {
                    // In an air cell, a block below that has jump faces gives the start a
                    // horizontal step offset toward the face ToBlockFace picks; the vertical part
                    // is zeroed so the start stays at its height.
                    block = this.blockAccess.GetBlock(start.x, start.y - 1, start.z);
                    if (block.type > 0)
                    {
                        Block blockBelow = Block.BlocksById[block.type];
                        BlockFaceFlag jumpFaces = blockBelow.GetJumpFaces(block, 0f);
                        if (jumpFaces != BlockFaceFlag.None)
                        {
                            BlockFace blockFace = BlockFaceFlags.ToBlockFace(jumpFaces);
                            start.offset = blockBelow.GetStepMoveOffset(block, blockFace, blockFace, entity.stepHeight);
                            start.offset.y = 0f;
                        }
                    }
                }
                this.openSet.Clear();
                this.openSet.Push(start);
                PathPoint closest = start;
                while (!this.openSet.IsEmpty())
                {
                    // Pops the lowest fCost. Reaching the target returns the full route at once,
                    // before the closest-point bookkeeping runs.
                    PathPoint current = this.openSet.Pop();
                    if (current.Equals(target))
                    {
                        return this.CreatePath(start, target);
                    }
                    // closest follows the point nearest to target in 3D.
                    if (current.DistanceTo3d(target) < closest.DistanceTo3d(target))
                    {
                        closest = current;
                    }
                    else if (closest == start && current.DistanceXZ(target) < closest.DistanceXZ(target))
                    {
                        closest = current;
                    }
                    // Marked visited before neighbors are gathered. GetPointWithOffset returns
                    // null for visited points, so current cannot be its own neighbor and popped
                    // points are never queued again.
                    current.isVisited = true;
                    int count = this.GetNeighbors(entity, current, size, target, maxDistance);
                    for (int i = 0; i < count; i++)
                    {
                        PathPoint neighbor = this.neighbors[i];
                        // The step cost is DistanceTo3d between the two cells; extraCost and the
                        // step offset do not enter gCost.
                        float gCost = current.gCost + current.DistanceTo3d(neighbor);
                        // A point not yet queued is always taken; a queued one is only re-parented
                        // when the new route is cheaper.
                        if (!neighbor.HasIndex() || gCost < neighbor.gCost)
                        {
                            neighbor.parent = current;
                            neighbor.gCost = gCost;
                            neighbor.hCost = neighbor.DistanceTo3d(target);
                            if (neighbor.HasIndex())
                            {
                                // UpdatePriority writes the new fCost itself and re-sorts the
                                // point in the heap.
                                this.openSet.UpdatePriority(neighbor, neighbor.gCost + neighbor.hCost);
                            }
                            else
                            {
                                // New points must have fCost set before Push, because SiftUp
                                // orders them by it.
                                neighbor.fCost = neighbor.gCost + neighbor.hCost;
                                this.openSet.Push(neighbor);
                            }
                        }
                    }
                }
                // With no full route: null if nothing got nearer than start, otherwise the route
                // to the nearest point reached.
                if (closest == start)
                {
                    return null;
                }
                return this.CreatePath(start, closest);
                }

                /// <summary>
                /// Fills neighbors from index 0 and returns how many entries are valid. Entries
                /// past that count are left over from earlier expansions and must not be read.
                /// </summary>
                private int GetNeighbors(EntityAlive entity, PathPoint current, PathPoint size, PathPoint target, float maxDistance)
                {
                int count = 0;
                count = this.AddWalkNeighbors(count, entity, current, size, target, maxDistance);
                if (this.canClimbLadders)
                {
                    count = this.AddLadderNeighbors(count, entity, current, size, target, maxDistance);
                }
                if (this.canClimbWalls)
                {
                    count = this.AddWallClimbNeighbors(count, entity, current, size, target, maxDistance);
                }
                return count;
                }

                /// <summary>
                /// Adds up to four sideways moves. A move is allowed one block of jump when the
                /// footprint fits above current.
                /// </summary>
                private int AddWalkNeighbors(int count, EntityAlive entity, PathPoint current, PathPoint size, PathPoint target, float maxDistance)
                {
                int jumpHeight = 0;
                // jumpHeight becomes 1 only when the whole footprint fits one block above current.
                if (this.CheckClearance(entity, current, current.x, current.y + 1, current.z, size, BlockFace.None) == 1)
                {
                    jumpHeight = 1;
                }
                // Uses the block in the footprint's middle column and current's own layer. For
                // example, size.x 2 gives current.x + 1.
                Vector3i center = new Vector3i(current.x + size.x / 2, current.y, current.z + size.z / 2);
                BlockValue block = this.blockAccess.GetBlock(center.x, center.y, center.z);
                Block blockClass = Block.BlocksById[block.type];
                bool canJump = jumpHeight > 0;
                BlockFaceFlag jumpFaces = blockClass.GetJumpFaces(block, entity.stepHeight);
                // If the block the entity stands in has jump faces, jumping is allowed only when
                // that block's step height is at most 1.
                if (jumpFaces != BlockFaceFlag.None)
                {
                    canJump = (canJump && blockClass.GetStepHeight(block, BlockFace.None) <= 1f);
                }
                if (!canJump)
                {
                    jumpHeight = 0;
                }
                // A direction is tried when jumping is possible, when the middle block has no jump
                // face on that side, or when walls may be broken. North is z+1, south z-1, east
                // x+1 and west x-1.
                bool north = (jumpFaces & BlockFaceFlag.North) == BlockFaceFlag.North;
                bool south = (jumpFaces & BlockFaceFlag.South) == BlockFaceFlag.South;
                bool east = (jumpFaces & BlockFaceFlag.East) == BlockFaceFlag.East;
                bool west = (jumpFaces & BlockFaceFlag.West) == BlockFaceFlag.West;
                if (canJump || !north || this.shouldBreakWalls)
                {
                    count = this.TryAddNeighbor(count, entity, current, blockClass, block, current.x, current.y, current.z + 1, size, jumpHeight, target, maxDistance, BlockFace.North);
                }
                if (canJump || !south || this.shouldBreakWalls)
                {
                    count = this.TryAddNeighbor(count, entity, current, blockClass, block, current.x, current.y, current.z - 1, size, jumpHeight, target, maxDistance, BlockFace.South);
                }
                if (canJump || !east || this.shouldBreakWalls)
                {
                    count = this.TryAddNeighbor(count, entity, current, blockClass, block, current.x + 1, current.y, current.z, size, jumpHeight, target, maxDistance, BlockFace.East);
                }
                if (canJump || !west || this.shouldBreakWalls)
                {
                    count = this.TryAddNeighbor(count, entity, current, blockClass, block, current.x - 1, current.y, current.z, size, jumpHeight, target, maxDistance, BlockFace.West);
                }
                return count;
                }

                /// <summary>
                /// Stores a non-null candidate in the next free slot and returns the updated count,
                /// so a rejected cell leaves no gap.
                /// </summary>
                private int TryAddNeighbor(int count, EntityAlive entity, PathPoint current, Block blockClass, BlockValue block, int x, int y, int z, PathPoint size, int jumpHeight, PathPoint target, float maxDistance, BlockFace face)
                {
                PathPoint point = this.GetNeighborPoint(entity, current, blockClass, block, x, y, z, size, jumpHeight, face, target, maxDistance);
                if (point != null)
                {
                    this.neighbors[count++] = point;
                }
                return count;
                }

                private int AddLadderNeighbors(int count, EntityAlive entity, PathPoint current, PathPoint size, PathPoint target, float maxDistance)
                {
                count = this.AddLadderPoints(count, entity, current, size, target, maxDistance);
                return count;
                }

                /// <summary>
                /// Adds up to two points above a ladder column that starts at current. Each point
                /// is marked isAbove and isClosed, with the ladder's yaw in extraCost.
                /// </summary>
                private int AddLadderPoints(int count, EntityAlive entity, PathPoint current, PathPoint size, PathPoint target, float maxDistance)
                {
                // Counts ladder cells upward from current itself. Fewer than two gives no ladder
                // move.
                int height = this.CountColumnHeight(entity, current, current.x, current.y, current.z, 1, size, true);
                if (height < 2)
                {
                    return count;
                }
                // After the increment, the two candidates sit height and height-1 above current.
                // For example, a column of 3 gives points at current.y + 4 and current.y + 3.
                height++;
                float yaw = 0f;
                // The yaw comes from the jump faces of the block at current; air leaves it 0.
                BlockValue block = this.blockAccess.GetBlock(current.x, current.y, current.z);
                if (block.type > 0)
                {
                    Block blockClass = Block.BlocksById[block.type];
                    yaw = BlockFaceFlags.YawForDirection(BlockFaceFlags.ToBlockFace(blockClass.GetJumpFaces(block, 0f)));
                }
                for (int i = 0; i < 2; i++)
                {
                    int offsetY = height - i;
                    // A level is kept only if the footprint fits in at least one of the four side
                    // cells there, so the entity can step off the top.
                    if (this.HasFreeSide(entity, current, current.x, current.y + offsetY, current.z, size))
                    {
                        PathPoint point = this.GetPoint(current.x, current.y + offsetY, current.z, BlockFace.None, 0f, target, maxDistance);
                        if (point != null)
                        {
                            point.isAbove = true;
                            point.isClosed = true;
                            point.extraCost = yaw;
                            this.neighbors[count++] = point;
                        }
                    }
                }
                return count;
                }

                /// <summary>
                /// True if CheckClearance returns 1 for any of the four side cells at height y,
                /// each tested as a move from from in that direction.
                /// </summary>
                private bool HasFreeSide(EntityAlive entity, PathPoint from, int x, int y, int z, PathPoint size)
                {
                // The checks short-circuit in north, south, east, west order, so later sides are
                // not tested once one fits.
                return this.CheckClearance(entity, from, x, y, z + 1, size, BlockFace.North) == 1 || this.CheckClearance(entity, from, x, y, z - 1, size, BlockFace.South) == 1 || this.CheckClearance(entity, from, x + 1, y, z, size, BlockFace.East) == 1 || this.CheckClearance(entity, from, x - 1, y, z, size, BlockFace.West) == 1;
                }

                /// <summary>
                /// Counts consecutive blocks from startY, moving by step each time (callers pass 1,
                /// so upward). It stops at the first air cell, at the first cell that fails, or
                /// after 1000. In ladder mode a cell counts only if it is ticking and the footprint
                /// clears there. Otherwise it counts only if it is non-liquid and blocks movement.
                /// </summary>
                private int CountColumnHeight(EntityAlive entity, PathPoint from, int x, int startY, int z, int step, PathPoint size, bool ladders)
                {
                int count = 0;
                for (int i = 0; i < 1000; i++)
                {
                    int y = startY + i * step;
                    BlockValue block = this.blockAccess.GetBlock(x, y, z);
                    int type = block.type;
                    bool inColumn = type > 0;
                    if (inColumn)
                    {
                        Block blockClass = Block.BlocksById[type];
                        if (ladders)
                        {
                            if (!blockClass.IsTicking())
                            {
                                inColumn = false;
                            }
                            else if (this.CheckClearance(entity, from, x, y, z, size, BlockFace.None) != 1)
                            {
                                inColumn = false;
                            }
                        }
                        else if (blockClass.Material.IsLiquid || !blockClass.IsMovementBlocked(block, BlockFace.None))
                        {
                            inColumn = false;
                        }
                    }
                    if (!inColumn)
                    {
                        break;
                    }
                    count++;
                }
                return count;
                }

                /// <summary>
                /// Tries a climbable wall in each of the four adjacent columns, each adding up to
                /// two points.
                /// </summary>
                private int AddWallClimbNeighbors(int count, EntityAlive entity, PathPoint current, PathPoint size, PathPoint target, float maxDistance)
                {
                count = this.AddWallClimbPoints(count, entity, current, current.x, current.y, current.z + 1, size, target, maxDistance, BlockFace.North);
                count = this.AddWallClimbPoints(count, entity, current, current.x, current.y, current.z - 1, size, target, maxDistance, BlockFace.South);
                count = this.AddWallClimbPoints(count, entity, current, current.x + 1, current.y, current.z, size, target, maxDistance, BlockFace.East);
                count = this.AddWallClimbPoints(count, entity, current, current.x - 1, current.y, current.z, size, target, maxDistance, BlockFace.West);
                return count;
                }

                /// <summary>
                /// The height comes from the wall column at x, y, z, but the candidates lie in
                /// current's own column above current. They use the same plus-one and two-level
                /// rule as ladders, with the yaw of the wall's direction in extraCost.
                /// </summary>
                private int AddWallClimbPoints(int count, EntityAlive entity, PathPoint current, int x, int y, int z, PathPoint size, PathPoint target, float maxDistance, BlockFace face)
                {
                int height = this.CountColumnHeight(entity, current, x, y, z, 1, size, false);
                if (height < 2)
                {
                    return count;
                }
                height++;
                for (int i = 0; i < 2; i++)
                {
                    int offsetY = height - i;
                    if (this.HasFreeSide(entity, current, current.x, current.y + offsetY, current.z, size))
                    {
                        PathPoint point = this.GetPoint(current.x, current.y + offsetY, current.z, BlockFace.None, 0f, target, maxDistance);
                        if (point != null)
                        {
                            point.isAbove = true;
                            point.isClosed = true;
                            point.extraCost = BlockFaceFlags.YawForDirection(face);
                            this.neighbors[count++] = point;
                        }
                    }
                }
                return count;
                }

                private BlockFace GetOppositeFace(BlockFace face, BlockFaceFlag flags)
                {
                return BlockFaceFlags.ToBlockFace(BlockFaceFlags.OppositeFaceFlag(face) & flags);
                }

                /// <summary>
                /// Builds the candidate for a single sideways move into x, y, z, or returns null.
                /// CheckClearance codes used here: 1 means the footprint fits, 2 means it fits in
                /// liquid, 0 means blocked, and -1 means liquid while water is avoided.
                /// </summary>
                private PathPoint GetNeighborPoint(EntityAlive entity, PathPoint current, Block blockClass, BlockValue block, int x, int y, int z, PathPoint size, int jumpHeight, BlockFace face, PathPoint target, float maxDistance)
                {
                PathPoint point = null;
                int clearance = this.CheckClearance(entity, current, x, y, z, size, face);
                // A liquid-filled cell is taken as it is, with no headroom, jump or fall checks.
                if (clearance == 2)
                {
                    return this.GetSteppedPoint(entity, current, blockClass, block, x, y, z, size, face, target, maxDistance);
                }
                bool checkFall = true;
                // When the cell fits, or walls may be broken anyway, the candidate is the stepped
                // point.
                if (clearance == 1 || this.shouldBreakWalls)
                {
                    point = this.GetSteppedPoint(entity, current, blockClass, block, x, y, z, size, face, target, maxDistance);
                    // A candidate whose offset rises needs headroom one block up or it is dropped.
                    // Either way it cancels both the jump and the fall check.
                    if (point != null && point.offset.y > 0f)
                    {
                        if (this.CheckClearance(entity, current, x, y + 1, z, size, BlockFace.None) != 1)
                        {
                            point = null;
                        }
                        jumpHeight = 0;
                        checkFall = false;
                    }
                }
                // A rising step, or a jump still pending, is stopped by the block above current
                // when that block has a jump face toward the move or at its bottom. With wall
                // breaking the point is kept but loses its offset; without it the move and the
                // jump are both dropped.
                if ((point != null && point.offset.y > 0f) || (point == null && jumpHeight > 0))
                {
                    BlockValue above = this.blockAccess.GetBlock(current.x, current.y + 1, current.z);
                    int type = above.type;
                    if (type > 0)
                    {
                        Block aboveClass = Block.BlocksById[type];
                        BlockFaceFlag jumpFaces = aboveClass.GetJumpFaces(above, entity.stepHeight);
                        jumpFaces &= (BlockFaceFlags.FromBlockFace(face) | BlockFaceFlag.Bottom);
                        if (jumpFaces != BlockFaceFlag.None)
                        {
                            if (this.shouldBreakWalls)
                            {
                                if (point != null)
                                {
                                    point.offset = Vector3.zero;
                                }
                            }
                            else
                            {
                                point = null;
                                jumpHeight = 0;
                            }
                        }
                    }
                }
                // A jump is tried only when no point was found yet and the footprint fits
                // jumpHeight higher in the target column. y is raised so the fall check starts
                // from the landing cell.
                if (point == null && jumpHeight > 0 && clearance != -3 && clearance != -4 && this.CheckClearance(entity, current, x, y + jumpHeight, z, size, face) == 1)
                {
                    point = this.GetSteppedPoint(entity, current, blockClass, block, x, y + jumpHeight, z, size, face, target, maxDistance);
                    y += jumpHeight;
                }
                // Walks down while the cell below fits, moving the point with it. A fourth free
                // cell returns null, so at most 3 blocks of fall are accepted. For example, free
                // cells at y-1, y-2 and y-3 with a solid cell at y-4 keep the point at y-3.
                if (point != null && checkFall)
                {
                    int fallCount = 0;
                    clearance = 0;
                    while (y > 0)
                    {
                        clearance = this.CheckClearance(entity, current, x, y - 1, z, size, BlockFace.None);
                        // With avoidWater set, a liquid cell below rejects the whole move rather
                        // than stopping the fall.
                        if (this.avoidWater && clearance == -1)
                        {
                            return null;
                        }
                        if (clearance != 1)
                        {
                            break;
                        }
                        if (clearance == 2 && !entity.IsInWater() && this.canDrown && fallCount > 1)
                        {
                            return null;
                        }
                        if (++fallCount >= 4)
                        {
                            return null;
                        }
                        // y stays above 0, and the point is fetched again one cell lower,
                        // replacing the earlier candidate.
                        if (--y > 0)
                        {
                            point = this.GetSteppedPoint(entity, current, blockClass, block, x, y, z, size, BlockFace.None, target, maxDistance);
                        }
                    }
                    if (clearance == -2)
                    {
                        return null;
                    }
                }
                return point;
                }

                /// <summary>
                /// If the block the entity stands in has a jump face in the move direction, the
                /// offset is read from current's cell. Otherwise it is read from the destination
                /// cell's block, using the face that points back toward current.
                /// </summary>
                private PathPoint GetSteppedPoint(EntityAlive entity, PathPoint current, Block blockClass, BlockValue block, int x, int y, int z, PathPoint size, BlockFace face, PathPoint target, float maxDistance)
                {
                BlockFaceFlag jumpFaces = blockClass.GetJumpFaces(block, entity.stepHeight);
                if ((jumpFaces & BlockFaceFlags.FromBlockFace(face)) != BlockFaceFlag.None)
                {
                    return this.GetPointWithOffset(x, y, z, current.x, current.y, current.z, face, BlockFaceFlags.OppositeFace(face), entity.stepHeight, target, maxDistance);
                }
                return this.GetPoint(x, y, z, BlockFaceFlags.OppositeFace(face), entity.stepHeight, target, maxDistance);
                }

                /// <summary>
                /// Takes the offset from the cell's own block, with face used on both sides of the
                /// step.
                /// </summary>
                private PathPoint GetPoint(int x, int y, int z, BlockFace face, float stepHeight, PathPoint target, float maxDistance)
                {
                return this.GetPointWithOffset(x, y, z, x, y, z, face, face, stepHeight, target, maxDistance);
                }

                /// <summary>
                /// Returns the single cached PathPoint for these coordinates, creating it on first
                /// use. Its parent, costs and flags persist across the whole search.
                /// </summary>
                private PathPoint GetPointWithOffset(int x, int y, int z, int blockX, int blockY, int blockZ, BlockFace face, BlockFace oppositeFace, float stepHeight, PathPoint target, float maxDistance)
                {
                int hash = PathPoint.ComputeHash(x, y, z);
                PathPoint point = (PathPoint)this.pointMap.Get(hash);
                if (point == null)
                {
                    point = PathPoint.Allocate(x, y, z);
                    this.pointMap.Put(hash, point);
                }
                // Visited points are never offered again, which keeps popped points out of the
                // heap.
                if (point.isVisited)
                {
                    return null;
                }
                // Cells at or beyond maxDistance from target are cut off; a null target, as used
                // for start and target, skips this test.
                if (target != null && point.DistanceTo3d(target) >= maxDistance)
                {
                    return null;
                }
                // The offset is rewritten on every fetch, so a queued point keeps the offset of
                // its latest approach. Air leaves it zero. A block whose jump faces include face
                // gives the step-move offset, and any other block lifts the point by its step
                // height.
                point.offset = Vector3.zero;
                BlockValue block = this.blockAccess.GetBlock(blockX, blockY, blockZ);
                int type = block.type;
                if (type > 0)
                {
                    Block blockClass = Block.BlocksById[type];
                    BlockFaceFlag flags = blockClass.GetJumpFaces(block, stepHeight) & BlockFaceFlags.FromBlockFace(face);
                    if (flags != BlockFaceFlag.None)
                    {
                        point.offset = blockClass.GetStepMoveOffset(block, face, oppositeFace, stepHeight);
                    }
                    else
                    {
                        point.offset = new Vector3(0f, blockClass.GetStepHeight(block, BlockFace.None), 0f);
                    }
                }
                return point;
                }

                /// <summary>
                /// Tests whether the footprint, centred on x and z and rising size.y cells from y,
                /// can be entered from from through face. Returns 1 if it fits and 2 if it fits
                /// with liquid in it. Returns 0 when blocked, and -1 on liquid when both canDrown
                /// and avoidWater are set.
                /// </summary>
                private int CheckClearance(EntityAlive entity, PathPoint from, int x, int y, int z, PathPoint size, BlockFace face)
                {
                bool inLiquid = false;
                BlockFace fromFace = BlockFaceFlags.OppositeFace(face);
                Vector3 fromPosition = new Vector3((float)from.x, (float)from.y, (float)from.z);
                // Half extents round size minus one over two. For example, size 1 gives 0 (one
                // column), and sizes 2 and 3 both give 1 (three columns).
                int halfWidth = (int)Math.Floor(((double)size.x - 1.0) / 2.0 + 0.5);
                int halfDepth = (int)Math.Floor(((double)size.z - 1.0) / 2.0 + 0.5);
                for (int i = x - halfWidth; i <= x + halfWidth; i++)
                {
                    // Interior faces of the footprint: every column except the westmost checks its
                    // west side and every column except the eastmost its east side; z does the
                    // same with south and north.
                    BlockFaceFlag xSides = BlockFaceFlag.None;
                    if (i > x - halfWidth)
                    {
                        xSides |= BlockFaceFlag.West;
                    }
                    if (i < x + halfWidth)
                    {
                        xSides |= BlockFaceFlag.East;
                    }
                    for (int j = y; j < y + size.y; j++)
                    {
                        for (int k = z - halfDepth; k <= z + halfDepth; k++)
                        {
                            BlockFaceFlag zSides = BlockFaceFlag.None;
                            if (k > z - halfDepth)
                            {
                                zSides |= BlockFaceFlag.South;
                            }
                            if (k < z + halfDepth)
                            {
                                zSides |= BlockFaceFlag.North;
                            }
                            BlockValue block = this.blockAccess.GetBlock(i, j, k);
                            int type = block.type;
                            if (type <= 0)
                            {
                                continue;
                            }
                            Block blockClass = Block.BlocksById[type];
                            bool isStartBlock = i == x && j == from.y && k == z;
                            BlockFaceFlag sides = BlockFaceFlag.None;
                            // Only for a real move (face not None). A block whose jump faces touch
                            // an interior side, or a side facing from, blocks the whole move.
                            if (fromFace != BlockFace.None)
                            {
                                sides = (xSides | zSides);
                                sides |= BlockFaceFlags.FrontSidesFromPosition(new Vector3i(i, j, k), fromPosition);
                                if (sides != BlockFaceFlag.None)
                                {
                                    BlockFaceFlag blockedSides = blockClass.GetJumpFaces(block, entity.stepHeight) & sides;
                                    // The cell at x, from.y, z may keep its jump face on the side
                                    // the move enters through.
                                    if (isStartBlock)
                                    {
                                        blockedSides &= ~BlockFaceFlags.FromBlockFace(fromFace);
                                        sides &= ~BlockFaceFlags.FromBlockFace(fromFace);
                                    }
                                    if (blockedSides != BlockFaceFlag.None)
                                    {
                                        return 0;
                                    }
                                }
                            }
                            // Ticking blocks count as passable and skip the liquid, door and side
                            // tests.
                            if (blockClass.IsTicking())
                            {
                                continue;
                            }
                            // Liquid is only treated as water for entities that can drown: it is
                            // either marked or rejects the cell at once. Without canDrown, liquid
                            // goes through the door and side tests like any other block.
                            if (blockClass.Material.IsLiquid && this.canDrown)
                            {
                                if (!this.avoidWater)
                                {
                                    inLiquid = true;
                                }
                                else
                                {
                                    return -1;
                                }
                            }
                            else if (!this.canOpenDoors && Block.BlocksById[type].HasTag(BlockTags.Door) && !BlockMetadataUtils.IsOpen(block.meta))
                            {
                                return 0;
                            }
                            // Before this test, a closed door stops an entity that cannot open
                            // doors. After the liquid and door checks, a block passes if it does
                            // not block movement on the computed sides, or if it is a door or
                            // window and canPassDoorsAndWindows is set.
                            if (!blockClass.IsMovementBlockedOnSides(block, sides) || (this.canPassDoorsAndWindows && (Block.BlocksById[type].HasTag(BlockTags.Door) || Block.BlocksById[type].HasTag(BlockTags.Window))))
                            {
                                continue;
                            }
                            return 0;
                        }
                    }
                }
                // inLiquid only changes the result once every cell of the footprint has passed.
                if (!inLiquid)
                {
                    return 1;
                }
                return 2;
                }

                /// <summary>
                /// Counts the parent chain from end, then fills the array backwards, so index 0
                /// holds the first point of the chain and the last index holds end.
                /// </summary>
                private PathEntity CreatePath(PathPoint start, PathPoint end)
                {
                int count = 1;
                for (PathPoint point = end; point.parent != null; point = point.parent)
                {
                    count++;
                    // More than 1000 links is treated as a cycle in the parent links: an error is
                    // logged and no path is made.
                    if (count > 1000)
                    {
                    Log.Error("createEntityPath: loop detected!");
                    return null;
                    }
                }
                PathPoint[] points = new PathPoint[count];
                PathPoint current = end;
                points[--count] = current;
                while (current.parent != null)
                {
                    current = current.parent;
                    points[--count] = current;
                }
                return new PathEntity(points);
                }

                /// <summary>
                /// Block source for every cell lookup during a search.
                /// </summary>
                private IBlockAccess blockAccess;

                /// <summary>
                /// Min-heap of points waiting to be expanded, ordered by fCost.
                /// </summary>
                private NodeHeap openSet;

                /// <summary>
                /// Coordinate-hash cache of every PathPoint touched in the current search; Destruct
                /// releases its contents.
                /// </summary>
                private PathPointMap pointMap;

                /// <summary>
                /// Scratch buffer that GetNeighbors refills on each expansion.
                /// </summary>
                private PathPoint[] neighbors;

                private bool canOpenDoors;

                private bool canPassDoorsAndWindows;

                /// <summary>
                /// Switched off for a search that starts in water and restored when CalculatePath
                /// returns.
                /// </summary>
                private bool avoidWater;

                private bool canClimbWalls;

                private bool canClimbLadders;

                /// <summary>
                /// Set at the start of each FindPath; lets blocked or jump-faced cells still yield
                /// neighbor points.
                /// </summary>
                private bool shouldBreakWalls;

                private bool canDrown;
        }
}
