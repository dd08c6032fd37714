/*
 * Steers a living entity along a block path and keeps that path up to date each tick. A path
 * request is computed in one of two ways. If the target lies within maxTargetDistance, the
 * pathfinder runs straight toward it over a region of the world cached around the host. If it lies
 * farther, the pathfinder aims at a point 10 units toward the target, raised to the first block
 * that does not block movement on its sides, with a 16-unit limit. SetPath installs the result as
 * currentPath, which the navigator owns and destructs when it replaces or clears it. Each
 * onUpdateNavigation call trims the usable part of the path where a step is too high, moves the
 * index past points that were reached or passed, and jumps ahead to the farthest point reachable
 * in a straight line. It clears the path when the host is stuck and finally moves the host toward
 * the current node. Every path calculation initialises cachedWorld and clears it afterwards, so
 * the same instance serves every request.
 */
namespace Legacy
{
    using UnityEngine;

    public class PathNavigate
    {
        private EntityAlive host;
        private World world;
         private float maxTargetDistance;
        /// <summary>
        /// Square of maxTargetDistance, so it can be compared with squared distances without a
        /// square root.
        /// </summary>
        private float maxTargetDistSq;
        private bool tryMoveToXYZ;
        /// <summary>
        /// Counts every onUpdateNavigation call, whether or not a path exists. ticksAtLastPos
        /// records when the stuck check last reset.
        /// </summary>
        private int totalTicks;
        private int ticksAtLastPos;
        /// <summary>
        /// Host position from the previous path update, used to detect path points passed between
        /// two updates. Vector3.zero means there is no previous position yet.
        /// </summary>
        private Vector3 lastPosCheck;
        /// <summary>
        /// Host position at the last stuck check. Moving less than 1.5 units from it within 100
        /// ticks clears the path.
        /// </summary>
        private Vector3 waterPosCheck;
        private bool avoidsWater;
        private bool shouldBreakDoors;
        private bool inWater;
        private bool canSink;
        /// <summary>
        /// Stays null until useDoors first draws a value. After that it holds the last random door
        /// decision for this navigator.
        /// </summary>
        private bool? shouldDoorOrWall = null;
        /// <summary>
        /// Sized from the path limit at construction. It is re-initialised for every calculation
        /// with the bounds that createPathTo or createPathTo2 choose.
        /// </summary>
        private PathArea cachedWorld;
        private PathEntity currentPath;
        private float speed;

        /// <summary>
        /// _mpl sets both distance limits. For example, _mpl 30 gives maxTargetDistSq 900 and a
        /// PathArea built with 31.
        /// </summary>
        public PathNavigate(EntityAlive _ea, World _world, float _mpl)
        {
            tryMoveToXYZ = false;
            lastPosCheck = Vector3.zero;
            waterPosCheck = Vector3.zero;
            avoidsWater = true;
            shouldBreakDoors = false;
            inWater = false;
            canSink = false;
            host = _ea;
            world = _world;
            maxTargetDistance = _mpl;
            maxTargetDistSq = _mpl * _mpl;
            cachedWorld = new PathArea((int) (_mpl + 1));
        }

        public void setInWater(bool _b)
        {
            inWater = _b;
        }

        public void setBreakDoors(bool _b)
        {
            shouldBreakDoors = _b;
        }

        public bool IsBreakDoors()
        {
            return shouldBreakDoors;
        }

        public void setMoveSpeed(float _b)
        {
            speed = _b;
        }

        /// <summary>
        /// canSink makes getNavigableBlockHeight measure up through liquid. It also lets path
        /// requests and path upkeep run while the host is in water or lava.
        /// </summary>
        public void setCanDrown(bool _b)
        {
            canSink = _b;
        }

        /// <summary>
        /// Returns null unless canPassThroughWalls holds. If the squared distance to the target is
        /// at least maxTargetDistSq, the request goes through GetPathAndBreakBlocks. Otherwise it
        /// paths to the floored x and z and the truncated y of the target.
        /// </summary>
        public PathEntity GetPathToXYZ(Vector3 _targetPos, bool shouldBreakWalls)
        {
            if (!canPassThroughWalls())
            {
                return null;
            }
            int targetX = GameUtils.FloorToInt(_targetPos.x);
            int targetZ = GameUtils.FloorToInt(_targetPos.z);
            PathEntity entitypathentity = null;
            Vector3 target = new Vector3(_targetPos.x, _targetPos.y, _targetPos.z);
            if (host.getOriginalSqrDistance3d(target) >= maxTargetDistSq)
            {
                entitypathentity = GetPathAndBreakBlocks(target, shouldBreakWalls);
            }
            else
            {
                entitypathentity = createPathTo2(host, _targetPos, targetX, (int) _targetPos.y, targetZ, maxTargetDistance, shouldBreakWalls, avoidsWater, shouldBreakDoors, inWater, canSink);
            }
            return entitypathentity;
        }

        /// <summary>
        /// A null path clears currentPath and returns false. If the new path equals the current
        /// one, the new instance is destructed and the current path kept. Otherwise the old path is
        /// destructed and replaced. A path of length zero stays installed but returns false and
        /// leaves the speed and stuck timers untouched.
        /// </summary>
        public bool SetPath(PathEntity _pe, float _speed)
        {
            if (_pe == null)
            {
                if (currentPath != null)
                {
                    currentPath.Destruct();
                }
                currentPath = null;
                return false;
            }
            if (!_pe.Equals(currentPath))
            {
                if (currentPath != null)
                {
                    currentPath.Destruct();
                }
                currentPath = _pe;
            }
            else
            {
                _pe.Destruct();
                _pe = null;
            }
            if (tryMoveToXYZ)
            {
                adjustPath();
            }
            StaticDirectories.DrawPath(host, currentPath, Color.yellow);
            if (currentPath.getCurrentPathLength() == 0)
            {
                return false;
            }
            // On success the stuck detection restarts from here: the tick mark and both reference
            // positions are set to the present state.
            speed = _speed;
            ticksAtLastPos = totalTicks;
            lastPosCheck = getEntityPosition();
            waterPosCheck = lastPosCheck;
            return true;
        }

        /// <summary>
        /// Same gating and near/far split as GetPathToXYZ, but the distance is measured between the
        /// target entity and the host.
        /// </summary>
        public PathEntity GetPathToEntity(EntityAlive _entity, bool shouldBreakWalls)
        {
            if (!canPassThroughWalls())
            {
                return null;
            }
            PathEntity entitypathentity = null;
            if (_entity.getOriginalSqrDistance3d(host) >= maxTargetDistSq)
            {
                entitypathentity = GetPathAndBreakBlocks(_entity.transform.position, shouldBreakWalls);
            }
            else
            {
                entitypathentity = createPathTo(host, _entity, maxTargetDistance, shouldBreakWalls, avoidsWater, shouldBreakDoors, inWater, canSink);
            }
            return entitypathentity;
        }

        private PathEntity GetPathAndBreakBlocks(Vector3 target, bool breakWalls)
        {
            Vector3 start = host.position;
            // 400 is 20 squared, so wall breaking is kept only for targets closer than 20 units.
            breakWalls = breakWalls && (host.getOriginalSqrDistance3d(target) < 400f);
            // Example: host at (0,0,0) and target at (30,0,40) give the direction (0.6,0,0.8), so
            // the intermediate point is (6,0,8).
            Vector3 intermediate = (Vector3) ((start + (((target - start).normalized * 10f))));
            Vector3i blockPos = World.worldToBlockPos(intermediate);
            // Walks up the column one block at a time. The loop ends only when a block that does
            // not block movement on its sides is found.
            while (true)
            {
                BlockValue blockValue = host.world.GetBlock(blockPos);
                if (!Block.BlocksById[blockValue.type].IsMovementBlockedOnSides(blockValue, BlockFaceFlag.None))
                {
                    break;
                }
                blockPos.y++;
            }
            return createPathTo2(host, target, blockPos.x, blockPos.y, blockPos.z, 16f, breakWalls, avoidsWater, shouldBreakDoors, inWater, canSink);
        }

        public bool SetPathToXYZ(float _x, float _y, float _z, float _speed)
        {
            PathEntity path = GetPathToXYZ(new Vector3((float) GameUtils.FloorToInt(_x), (float) ((int) _y), (float) GameUtils.FloorToInt(_z)), host.IsAlert);
            return SetPath(path, _speed);
        }

        /// <summary>
        /// A null path returns false without touching currentPath. SetPathToXYZ instead passes null
        /// to SetPath, which clears the current path.
        /// </summary>
        public bool SetPathToEntity(EntityAlive _entity, float _speed)
        {
            PathEntity path = GetPathToEntity(_entity, host.IsAlert);
            if (path != null)
            {
                return SetPath(path, _speed);
            }
            return false;
        }

        public PathEntity getPath()
        {
            return currentPath;
        }

        /// <summary>
        /// Path upkeep runs only while canPassThroughWalls holds. Moving toward the current node
        /// happens whenever a path remains, so a host in the air keeps heading for its node without
        /// re-checking the path.
        /// </summary>
        public void onUpdateNavigation()
        {
            totalTicks++;
            if (noPath())
            {
                return;
            }
            if (canPassThroughWalls())
            {
                _onUpdateNavigation();
            }
            // Checked again because _onUpdateNavigation can clear the path or advance it to its
            // end.
            if (noPath())
            {
                return;
            }
            PathPoint currentPoint = currentPath.currentNode;
            host.Move().MoveToLocation(currentPoint, speed);
        }

        private void _onUpdateNavigation()
        {
            Vector3 entityPosition = getEntityPosition();
            // currentPathLength is a local window end. Trimming it limits the loops below without
            // changing the length stored in the path.
            int currentPathLength = currentPath.getCurrentPathLength();
            int currentPathIndex = currentPath.getCurrentPathIndex();
            float yBlock = entityPosition.y;
            // yBlock starts at the host's height and then follows each checked point's floor.
            // Terrain steps are therefore measured between consecutive points.
            for (; currentPathIndex < currentPath.getCurrentPathLength(); currentPathIndex++)
            {
                var pathPoint = currentPath.getPathPointFromIndex(currentPathIndex);
                if (pathPoint.isAbove)
                {
                    continue;
                }

                int floorY = pathPoint.y;
                bool isHighStep = pathPoint.offset.y > host.JumpHeight;
                BlockValue blockBelow = world.GetBlock(pathPoint.x, pathPoint.y - 1, pathPoint.z);
                Block block = Block.BlocksById[blockBelow.type];
                bool isTooHigh = false;
                if (!blockBelow.Equals(BlockValue.Air) && block.IsMovementBlockedOnSides(blockBelow, BlockFaceFlag.None))
                {
                    if (block.Shape.IsTerrain())
                    {
                        // Example: yBlock 10 and a terrain point at floor 11 give a difference of
                        // 1, so the point is too high unless its offset.y exceeds JumpHeight.
                        isTooHigh = floorY - yBlock >= 1f && !isHighStep;
                    }
                    else
                    {
                        isTooHigh = floorY - entityPosition.y > host.JumpHeight && !isHighStep;
                    }
                }
                // True when the point has a positive vertical offset and the host stands less than
                // 70% of that offset above its floor. Example: offset.y 2 and the host 1 above the
                // floor gives 1 < 1.4.
                bool hasMinimumDistance = pathPoint.offset.y > 0f && entityPosition.y - floorY < pathPoint.offset.y * 0.7f;

                if (isTooHigh || hasMinimumDistance && !block.Shape.IsTerrain())
                {
                    currentPathLength = currentPathIndex + 1; //Resets the path, but only to this point. 
                    break;
                }
                yBlock = floorY;
            }

            /* Remove passed points */
            if (lastPosCheck != Vector3.zero && lastPosCheck != entityPosition)
            { 
                // A point with a negative dot product lies between the previous and current host
                // positions, so it was passed. Example: last x=0, current x=2 and point x=1 give 1
                // · -1 < 0, and the index moves beyond it.
                for (int i = currentPath.getCurrentPathIndex(); i < currentPathLength; i++)
                {
                    Vector3 pointPos = currentPath.getPathPointFromIndex(i).GetWorldPosition(host);
                    bool nextPointExists = false;
                    if (i + 1 < currentPath.getCurrentPathLength())
                    {
                        nextPointExists = currentPath.getPathPointFromIndex(i + 1).isAbove;
                    }
                    // Climb points, and the points just before them, must be reached explicitly,
                    // so the passed-point test stops there.
                    if (currentPath.getPathPointFromIndex(i).isAbove || nextPointExists)
                    {
                        break;
                    }
                    Vector3 fromLast = pointPos - lastPosCheck;
                    Vector3 fromCurrent = pointPos - entityPosition;
                    if (Vector3.Dot(fromLast, fromCurrent) < 0f)
                    {
                        currentPath.setCurrentPathIndex(i + 1);
                    }
                }
            }

            //Determines movement directions.
            float hostWidthSqrd = host.width * host.width;
            for (int i = currentPath.getCurrentPathIndex(); i < currentPathLength; i++)
            {
                PathPoint pathPoint = currentPath.getPathPointFromIndex(i);
                Vector3 pathPointPos = pathPoint.GetWorldPosition(host);
                bool nextPointExists = false;
                if (i + 1 < currentPath.getCurrentPathLength())
                {
                    nextPointExists = currentPath.getPathPointFromIndex(i + 1).isAbove;
                }

                // A climb point, or the point before one, counts as reached only within one host
                // width in full 3D. Reaching it points the host at its x and z, clears Climbing
                // and advances the index. Otherwise the scan stops.
                if (pathPoint.isAbove || nextPointExists)
                {
                    Vector3 toPoint = pathPointPos - entityPosition;
                    float distSq = toPoint.sqrMagnitude;
                    if (distSq < hostWidthSqrd)
                    {
                        host.SetMoveToLocation(pathPointPos.x, pathPointPos.z);
                        host.Climbing = false;
                        currentPath.setCurrentPathIndex(i + 1);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    Vector3 toPoint = pathPointPos - entityPosition;
                    // For ordinary points, height differences below JumpHeight are ignored. The
                    // point counts as reached within sqrt(3) host widths horizontally; for
                    // example, width 0.8 gives about 1.39.
                    if (Mathf.Abs(toPoint.y) < host.JumpHeight)
                    {
                        toPoint.y = 0f;
                    }
                    float distSq = toPoint.sqrMagnitude;
                    if (distSq < hostWidthSqrd * 3f)
                    {
                        currentPath.setCurrentPathIndex(i + 1);
                    }
                }
            }

            // bounding is the host width rounded up. height is the truncated host height plus one
            // block.
            int bounding = (int)Mathf.Ceil(host.width);
            int height = (int)host.height + 1;
            int lengthBounding = bounding;
            // Scans backward from the window end. The first non-climb point reachable in a
            // straight line becomes the current index, which skips the points in between.
            for (int k = currentPathLength - 1; k >= currentPath.getCurrentPathIndex(); k--)
            {
                if (!currentPath.getPathPointFromIndex(k).isAbove
                    && IsMoveableDirection(entityPosition, currentPath.getPathPointFromIndex(k).GetWorldPosition(host), bounding, height, lengthBounding))
                {
                    currentPath.setCurrentPathIndex(k);
                    break;
                }
            }

            // A host that is airborne and pressed against a wall skips a climb node instead of
            // waiting at it.
            if (currentPath.getCurrentPathIndex() < currentPath.getCurrentPathLength()
                && currentPath.currentNode.isAbove
                && !host.onGround && host.isCollidedHorizontally)
            {
                currentPath.setCurrentPathIndex(currentPath.getCurrentPathIndex() + 1);
            }
            
            /* Reset path on stuck */
            if (totalTicks - ticksAtLastPos > 100)
            {
                Vector3 moved = entityPosition - waterPosCheck;
                // 2.25 is 1.5 squared. After more than 100 ticks the check runs and resets, and
                // the path is cleared only if the host moved less than 1.5 units.
                if (moved.sqrMagnitude < 2.25)
                {
                    clearPathEntity();
                }
                ticksAtLastPos = totalTicks;
                waterPosCheck = entityPosition;
            }
            // Saved for the passed-point test on the next update.
            lastPosCheck = entityPosition;
        }

        public bool noPath()
        {
            return ((currentPath == null) || currentPath.isFinished());
        }


        /// <summary>
        /// Also asks the shared PathFinderThread whether a path for this entity id is still being
        /// computed.
        /// </summary>
        public bool noPathAndNotPlanningOne()
        {
            return (noPath() && !PathFinderThread.Instance.IsCalculatingPath(host.entityId));
        }


        public void clearPathEntity()
        {
            if (currentPath != null)
            {
                currentPath.Destruct();
            }
            currentPath = null;
        }

        private Vector3 getEntityPosition()
        {
            return new Vector3(host.position.x, (float)getNavigableBlockHeight(), host.position.z);
        }

        /// <summary>
        /// Used for updating path position.
        /// Only looks for liquid blocks while in water and able to drown.
        /// </summary>
        private int getNavigableBlockHeight()
        {
            if (host.isInWater() == false || canSink == false)
            {
                // Adding 0.5 before truncating rounds the bottom of the bounding box to the
                // nearest block for positive heights, for example 10.6 gives 11.
                return (int)(host.boundingBox.min.y + 0.5);
            }

            int bY = (int)host.boundingBox.min.y;

            int breakCounter = 0;
            // Climbs from the bottom block through liquid to the first non-liquid block above,
            // which is the surface height. After more than 16 liquid blocks it falls back to the
            // truncated bottom.
            while (Block.BlocksById[world.GetBlock(GameUtils.FloorToInt(host.position.x), bY, GameUtils.FloorToInt(host.position.z)).type].Material.IsLiquid)
            {
                ++bY;
                if (++breakCounter > 16)
                {
                    return (int)host.boundingBox.min.y;
                }
            }
            return bY;
        }

        private bool canPassThroughWalls()
        {
            // True when the host is on the ground, is climbing, or is in water or lava with
            // canSink set.
            return ((host.onGround || host.Climbing || (canSink && isInLiquid())));
        }

        private bool isInLiquid()
        {
            return host.isInWater() || host.isInLava();
        }

        private void adjustPath()
        {
            // Applies only when the host's own block cannot see the sky. The path is cut before
            // the first point that can. Example: if point 4 sees the sky, the length becomes 3.
            if (!world.CanBlockSeeTheSky(GameUtils.FloorToInt(host.position.x), (int)(host.boundingBox.min.y + 0.5), GameUtils.FloorToInt(host.position.z)))
            {
                for (int i = 0; i < currentPath.getCurrentPathLength(); i++)
                {
                    PathPoint pathPoint = currentPath.getPathPointFromIndex(i);
                    if (world.CanBlockSeeTheSky(pathPoint.x, pathPoint.y, pathPoint.z))
                    {
                        currentPath.setCurrentPathLength(i - 1);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Tests in the XZ plane whether the host can walk straight from curPos to nextPos. A
        /// horizontal distance under 1e-4 counts as not moveable.
        /// </summary>
        private bool IsMoveableDirection(Vector3 curPos, Vector3 nextPos, int bounding, int height, int lbounding)
        {
            int blockX = GameUtils.FloorToInt(curPos.x);
            int blockZ = GameUtils.FloorToInt(curPos.z);

            double dirX = nextPos.x - curPos.x;
            double dirZ = nextPos.z - curPos.z;
            double lengthSq = dirX * dirX + dirZ * dirZ;
            if (lengthSq < 1e-08) return false;

            double invLength = 1.0 / System.Math.Sqrt(lengthSq);
            dirX *= invLength;
            dirZ *= invLength;
            bounding += 2;
            lbounding += 2;

            //Checks the entity's width.
            if (!IsMoveableDirection(blockX, (int)curPos.y, blockZ, bounding, height, lbounding, curPos, dirX, dirZ, true))
            {
                return false;
            }

            bounding -= 2;
            lbounding -= 2;
            // Grid traversal: nextX and nextZ are the ray distances to the next X and Z cell
            // borders, and stepX and stepZ the distances needed to cross one cell. A zero
            // component yields infinity in double arithmetic, so that axis is never stepped.
            double stepX = 1.0 / System.Math.Abs(dirX);
            double stepZ = 1.0 / System.Math.Abs(dirZ);
            double nextX = (double)(blockX * 1) - curPos.x;
            double nextZ = (double)(blockZ * 1) - curPos.z;
            if (dirX >= 0.0)
            {
                nextX += 1.0;
            }
            if (dirZ >= 0.0)
            {
                nextZ += 1.0;
            }
            nextX = nextX / dirX;
            nextZ = nextZ / dirZ;
            int signX = dirX >= 0.0 ? 1 : -1;
            int signZ = dirZ >= 0.0 ? 1 : -1;
            int targetX = GameUtils.FloorToInt(nextPos.x);
            int targetZ = GameUtils.FloorToInt(nextPos.z);
            int remainingX = targetX - blockX;
            int remainingZ = targetZ - blockZ;

            // Example: from (0.5,_,0.5) to (2.5,_,0.5), nextX is 0.5 and nextZ is infinite, so the
            // loop steps X into cells 1 and 2, checking each one.
            while (remainingX * signX > 0 || remainingZ * signZ > 0)
            {
                if (nextX < nextZ)
                {
                    nextX += stepX;
                    blockX += signX;
                    remainingX = targetX - blockX;
                }
                else
                {
                    nextZ += stepZ;
                    blockZ += signZ;
                    remainingZ = targetZ - blockZ;
                }
                if (!IsMoveableDirection(blockX, (int)curPos.y, blockZ, bounding, height, lbounding, curPos, dirX, dirZ, false))
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsMoveableDirection(int sx, int sy, int sz, int bounding, int height, int lbounding, Vector3 vec3f, double dx, double dz, bool checkSides)
        {
            // Centres the area on the cell. For example, bounding 3 covers sx-1 to sx+1.
            int sxSection = sx - (bounding / 2);
            int szSection = sz - (lbounding / 2);
            if (!IsMoveableSection(sxSection, sy, szSection, bounding, height, lbounding, vec3f, dx, dz, checkSides))
            {
                return false;
            }

            for (int i = sxSection; i < sxSection + bounding; i++)
            {
                for (int j = szSection; j < szSection + lbounding; j++)
                {
                    double offsetX = (i + 0.5) - vec3f.x;
                    double offsetZ = (j + 0.5) - vec3f.z;
                    if ((offsetX * dx) + (offsetZ * dz) < 0.0)
                    {
                        continue;
                    }
                    // Cells behind the host are skipped. A cell ahead whose two blocks below are
                    // both empty is a drop of two or more and fails the test.
                    int blockID = world.GetBlock(i, sy - 1, j).type;
                    if (blockID <= 0)
                    {
                        int blockIDBelow = world.GetBlock(i, sy - 2, j).type;
                        if (blockIDBelow <= 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool IsMoveableSection(int section1, int section2, int section3, int section1Size, int section2Size, int section3Size, Vector3 vec3f, double dx, double dz, bool checkSides)
        {
            BlockFace blockFace = BlockFace.None;
            BlockFace blockFace2 = BlockFace.None;
            // The faces to test come from the direction signs: positive x East, negative x West,
            // positive z North, negative z South.
            if (dx > 0)
            {
                blockFace = BlockFace.East;
            }
            else if (dx < 0.0)
            {
                blockFace = BlockFace.West;
            }
            if (dz > 0)
            {
                blockFace2 = BlockFace.North;
            }
            else if (dz < 0)
            {
                blockFace2 = BlockFace.South;
            }
            sbyte density = world.GetDensity(section1, section2, section3);
            for (int i = section1; i < section1 + section1Size; i++)
            {
                for (int j = section2; j < section2 + section2Size; j++)
                {
                    for (int k = section3; k < section3 + section3Size; k++)
                    {
                        BlockValue blockVal = world.GetBlock(i, j, k);
                        int blockID = blockVal.type;
                        Block block = Block.BlocksById[blockID];
                        // Block types of zero or below are treated as empty and never block.
                        if (blockID <= 0)
                        {
                            continue;
                        }
                        if (checkSides)
                        {
                            if ((blockFace != BlockFace.None) && block.IsMovementBlocked(blockVal, blockFace))
                            {
                                return false;
                            }
                            if ((blockFace2 != BlockFace.None) && block.IsMovementBlocked(blockVal, blockFace2))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // Without side checks, only blocks ahead of the host count, and such a
                            // block fails the test if any of its front sides, relative to the host
                            // position, is blocked.
                            double offsetX = (i + 0.5) - vec3f.x;
                            double offsetZ = (k + 0.5) - vec3f.z;
                            if (((offsetX * dx) + (offsetZ * dz)) < 0.0)
                            {
                                continue;
                            }
                            if (block.IsAnyFrontSideBlocked(new Vector3i(i, j, k), blockVal, host.GetPosition()))
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private bool useDoors(EntityAlive entity, bool allowed)
        {
            // The decision is drawn on the first call and redrawn once the entity's decision timer
            // passes 600 while it is not breaking blocks. Each draw is true with a 25% chance and
            // resets the timer. The result is also gated by allowed.
            if (!shouldDoorOrWall.HasValue || (entity.canPathThroughDoorsDecisionTime > 600 && !entity.IsBreakingBlocks))
            {
                shouldDoorOrWall = (entity.threadSafeRandomNumber < 0.25f);
                entity.canPathThroughDoorsDecisionTime = 0;
            }
            return shouldDoorOrWall == true && allowed;
        }

        private PathEntity createPathTo(EntityAlive entity, EntityAlive target, float maxDistance, bool breakWalls, bool allowDoors, bool allowMovingBlocks, bool pathInWater, bool canDrown)
        {
            int x = GameUtils.FloorToInt(entity.position.x);
            // The start uses the block one above the entity's feet. The cached cube extends
            // maxDistance + 16 in every direction, for example 46 blocks for a maxDistance of 30.
            int y = GameUtils.FloorToIntDouble(entity.position.y + 1.0);
            int z = GameUtils.FloorToInt(entity.position.z);
            int range = (int)(maxDistance + 16f);
            breakWalls = breakWalls && (entity.getOriginalSqrDistance3d(target) < 400f);

            cachedWorld.Init(world, x - range, y - range, z - range, x + range, y + range, z + range);
            var pathFinder = new PathFinder(cachedWorld, useDoors(entity, allowDoors), allowMovingBlocks, pathInWater, canDrown, entity.bCanClimbLadders, entity.bCanClimbVertical);
            PathEntity result = pathFinder.Calculate(entity, target, maxDistance, false);

            // Clearing cachedWorld and destructing the finder after each calculation lets the next
            // request re-initialise the same area.
            cachedWorld.Clear(); pathFinder.Destruct();
            return result;
        }

        public PathEntity createPathTo2(EntityAlive _srcEntity, Vector3 _targetPos, int _x, int _y, int _z, float _maxPathLength, bool shouldBreakWalls, bool _isWoddenDoorAllowed, bool _isMvmBlockAllowed, bool _isPathingInWater, bool _canEntityDrown)
        {
            int x = GameUtils.FloorToInt(_srcEntity.position.x);
            int y = GameUtils.FloorToInt(_srcEntity.position.y);
            int z = GameUtils.FloorToInt(_srcEntity.position.z);
            // The cube extends path length + 8 around the entity, for example 24 for the 16-unit
            // limit used for far targets.
            int range = (int)(_maxPathLength + 8f);

            cachedWorld.Init(world, x - range, y - range, z - range, x + range, y + range, z + range);
            var pathFinder = new PathFinder(cachedWorld, useDoors(_srcEntity, _isWoddenDoorAllowed), _isMvmBlockAllowed, _isPathingInWater, _canEntityDrown, _srcEntity.bCanClimbLadders, _srcEntity.bCanClimbVertical);
            PathEntity result = pathFinder.Calculate(_srcEntity, _x, _y, _z, _maxPathLength, false);

            cachedWorld.Clear(); pathFinder.Destruct();
            return result;
        }
    }
}
