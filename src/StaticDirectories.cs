/*
 * Static helpers shared across gameplay, physics and persistence. Ray-hit resolution finds the
 * block that owns an entity-model block and fills a `WorldRayHitInfo`. Several Unity helpers build
 * collision meshes from chunk data, toggle physics and test whether a block cell is occupied. Path
 * builders compose save and world folders from `GamePrefs`, and one static override can redirect
 * every save path. The remaining helpers convert world time to day, hour and minute, format
 * positions as compass strings, dump prefs and stats, detect dedicated-server start-up and
 * disconnect a player by entity id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Legacy;
using UnityEngine;
using Object = UnityEngine.Object;

public class StaticDirectories
{
    /// <summary>
    /// When non-null this path replaces the pref-built save folder for every caller in the process,
    /// since it is static. That covers `GetSaveGameDir` and every path derived from it.
    /// </summary>
    private static string overrideSaveGameDir;

    /// <summary>
    /// Sink for the debug dumps, called once per formatted "name = value" line in key order.
    /// </summary>
    public delegate void OutputDelegate(string _text);

    public StaticDirectories()
    {
    }

    /// <summary>
    /// Searches each non-null chunk cluster in index order and stops at the first match. On success
    /// it sets `clrIdx`, `blockPos` and `blockValue`, but not `hit.pos`. On false, `_hitInfo` is
    /// left as it was.
    /// </summary>
    public static bool FindMasterBlockForEntityModelBlock(World _world, Vector3 _hitPointPos, WorldRayHitInfo _hitInfo)
    {
        for (int i = 0; i < _world.ChunkClusters.Count; i++)
        {
            if (_world.ChunkClusters[i] == null)
            {
                continue;
            }
            // The hit point is converted into the cluster's local space before rounding to a
            // block, so clusters placed away from the origin resolve to their own blocks.
            Vector3 localPosition = _world.ChunkClusters[i].ToLocalPosition(_hitPointPos);
            Vector3i vector3i = World.worldToBlockPos(localPosition);
            BlockValue block = _world.ChunkClusters[i].GetBlock(vector3i);
            if (block.type != 0 && Block.BlocksById[block.type].Shape is BlockShapeModelEntity)
            {
                _hitInfo.hit.clrIdx = i;
                _hitInfo.hit.blockPos = vector3i;
                _hitInfo.hit.blockValue = block;
                return true;
            }
            // The block directly below is tried next. It only counts when its y is above 0 and it
            // is also a model-entity block.
            vector3i = vector3i - Vector3i.up;
            block = _world.ChunkClusters[i].GetBlock(vector3i);
            if (vector3i.y > 0 && block.type != 0 && Block.BlocksById[block.type].Shape is BlockShapeModelEntity)
            {
                _hitInfo.hit.clrIdx = i;
                _hitInfo.hit.blockPos = vector3i;
                _hitInfo.hit.blockValue = block;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches by transform rather than by block type. It looks for the block entity bound to the
    /// hit transform in the chunk containing the hit point, then in one x-neighbour, then in one
    /// z-neighbour. Diagonal chunks are not searched. On success it also sets `hit.pos` to the raw
    /// hit point.
    /// </summary>
    public static bool FindMasterBlockForEntityModelBlock(World _world, Vector3 _hitPointPos, Transform _hitTransform,
        WorldRayHitInfo _hitInfo)
    {
        for (int i = 0; i < _world.ChunkClusters.Count; i++)
        {
            if (_world.ChunkClusters[i] == null)
            {
                continue;
            }

            Vector3i _changedBlockPos = World.worldToBlockPos(_world.ChunkClusters[i].ToLocalPosition(_hitPointPos));
            Transform hitPointTransform = _hitTransform;
            // A `RootTransformRefParent` on the hit object redirects the lookup to its root
            // transform, because block entities are keyed by that transform and not by a child
            // collider.
            RootTransformRefParent component = _hitTransform.GetComponent<RootTransformRefParent>();
            if ((bool) (Object) component)
            {
                hitPointTransform = component.RootTransform;
            }

            // These are the block's chunk-local x and z. They only choose which side's neighbour
            // chunk is searched below.
            int num = World.toBlock(_changedBlockPos.x);
            int num2 = World.toBlock(_changedBlockPos.z);
            IChunk chunkFromWorldPos = _world.ChunkClusters[i].GetChunkFromWorldPos(_changedBlockPos);
            if (chunkFromWorldPos == null)
            {
                continue;
            }

            EntityBlockCreationData blockEntity;
            if ((blockEntity = chunkFromWorldPos.GetBlockEntity(hitPointTransform)) != null)
            {
                _hitInfo.hit.clrIdx = i;
                _hitInfo.hit.blockPos = blockEntity.pos;
                _hitInfo.hit.blockValue = chunkFromWorldPos.GetBlock(World.toBlock(blockEntity.pos.x),
                    World.toBlockY(blockEntity.pos.y), World.toBlock(blockEntity.pos.z));
                _hitInfo.hit.pos = _hitPointPos;
                return true;
            }

            IChunk chunk;
            if (num < 8)
            {
                chunk = _world.ChunkClusters[i].GetChunkSync(chunkFromWorldPos.X - 1, chunkFromWorldPos.Z);
            }
            else
            {
                chunk = _world.ChunkClusters[i].GetChunkSync(chunkFromWorldPos.X + 1, chunkFromWorldPos.Z);
            }

            // A missing x-neighbour skips to the next cluster, so the z-neighbour of this cluster
            // is then never checked.
            if (chunk == null)
            {
                continue;
            }

            if ((blockEntity = chunk.GetBlockEntity(hitPointTransform)) != null)
            {
                _hitInfo.hit.clrIdx = i;
                _hitInfo.hit.blockPos = blockEntity.pos;
                _hitInfo.hit.blockValue = chunk.GetBlock(World.toBlock(blockEntity.pos.x),
                    World.toBlockY(blockEntity.pos.y), World.toBlock(blockEntity.pos.z));
                _hitInfo.hit.pos = _hitPointPos;
                return true;
            }

            IChunk chunk2;
            if (num2 < 8)
            {
                chunk2 = _world.ChunkClusters[i].GetChunkSync(chunkFromWorldPos.X, chunkFromWorldPos.Z - 1);
            }
            else
            {
                chunk2 = _world.ChunkClusters[i].GetChunkSync(chunkFromWorldPos.X, chunkFromWorldPos.Z + 1);
            }

            if (chunk2 == null || !((blockEntity = chunk2.GetBlockEntity(hitPointTransform)) != null))
            {
                continue;
            }

            _hitInfo.hit.clrIdx = i;
            _hitInfo.hit.blockPos = blockEntity.pos;
            _hitInfo.hit.blockValue = chunk2.GetBlock(World.toBlock(blockEntity.pos.x),
                World.toBlockY(blockEntity.pos.y), World.toBlock(blockEntity.pos.z));
            _hitInfo.hit.pos = _hitPointPos;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a `MeshCollider` from the terrain around `_worldPos`, reusing `_gameObject` when it
    /// is alive or creating one at that position. A positive `_lifetime` attaches a
    /// `TemporaryObject` countdown. If no chunk exists there, or the neighbour cache fails to
    /// initialise, the collider gets an empty mesh.
    /// </summary>
    public static GameObject CreateCollisionMesh(ChunkCluster _chunkCluster, Vector3 _worldPos, int _radius,
        float _lifetime, GameObject _gameObject)
    {
        if (!(bool) (Object) _gameObject)
        {
            _gameObject = new GameObject("CollisionMesh at " + _worldPos);
            _gameObject.transform.position = _worldPos;
        }
        if (_lifetime > 0f)
        {
            _gameObject.AddComponent<TemporaryObject>().life = _lifetime;
        }
        MeshCollider meshCollider = _gameObject.AddComponent<MeshCollider>();
        MeshBuilder meshDescription = new MeshBuilder(-1);
        MeshBuilder meshDescription2 = new MeshBuilder(-1);
        // Every mesh layer gets a builder slot, but the three non-colliding layers share the
        // second builder. Its output is discarded, so only colliding geometry ends up in the
        // collider.
        MeshBuilder[] array = new MeshBuilder[MeshDescription.meshes.Length];
        for (int i = 0; i < array.Length; i++)
        {
            if (i == MeshDescription.NonCollidingMeshIndexA || i == MeshDescription.NonCollidingMeshIndexB ||
                i == MeshDescription.NonCollidingMeshIndexC)
            {
                array[i] = meshDescription2;
            }
            else
            {
                array[i] = meshDescription;
            }
        }
        ChunkCacheNeighborChunks cdata = new ChunkCacheNeighborChunks(_chunkCluster);
        ChunkCacheNeighborBlocks cacheBlocks = new ChunkCacheNeighborBlocks(cdata);
        ChunkMeshGenerator meshGenerator = new MeshGeneratorMC2(cacheBlocks, cdata);
        IChunk chunkFromWorldPos =
            _chunkCluster.GetChunkFromWorldPos(World.worldToBlockPos(_worldPos));
        if (chunkFromWorldPos != null)
        {
            if (cdata.Init(chunkFromWorldPos))
            {
                meshGenerator.GenerateMeshAround(_chunkCluster, cdata, _worldPos, _radius, array, false);
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = meshDescription.vertices.ToArray();
        mesh.triangles = meshDescription.triangles.ToArray();
        meshCollider.sharedMesh = mesh;
        // Putting the object on the ignore-raycast layer also hides it from `IsSpaceOccupied`,
        // whose overlap mask excludes that layer.
        GameUtils.SetLayerRecursive(_gameObject, BlockConstants.LayerIgnoreRaycast);
        
        return _gameObject;
    }

    /// <summary>
    /// Enabling makes every child rigidbody non-kinematic and turns colliders on. Disabling freezes
    /// the bodies and turns the colliders off. Gravity is set independently either way.
    /// </summary>
    public static void SetPhysicsState(GameObject _model, bool _bEnable, bool _bUseGravity)
    {
        Rigidbody[] componentsInChildren = _model.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].isKinematic = !_bEnable;
            componentsInChildren[i].useGravity = _bUseGravity;
        }
        Collider[] componentsInChildren2 = _model.GetComponentsInChildren<Collider>();
        for (int i = 0; i < componentsInChildren2.Length; i++)
        {
            componentsInChildren2[i].enabled = _bEnable;
        }
    }

    /// <summary>
    /// Only tags starting with "E_BP_" are redirected. A `RootTransformRefEntity` root is
    /// preferred; otherwise the code assumes the hit transform sits exactly four levels below the
    /// root. Other tags return the hit transform unchanged.
    /// </summary>
    public static Transform GetEntityRootTransform(string _tag, Transform _hitTransform)
    {
        if (_tag.StartsWith("E_BP_"))
        {
            RootTransformRefEntity component = _hitTransform.GetComponent<RootTransformRefEntity>();
            if ((bool) (Object) component)
            {
                return component.RootTransform;
            }

            return _hitTransform.parent.parent.parent.parent;
        }

        return _hitTransform;
    }

    public static bool IsSpaceOccupied(Vector3i _focusedPos)
    {
        // A 0.4-radius sphere is centred half a unit above the block's transform position.
        Vector3 position = World.blockToTransformPos(_focusedPos) + new Vector3(0f, 0.5f, 0f);
        Collider[] array =
            Physics.OverlapSphere(position, 0.4f, ~(1 << BlockConstants.LayerIgnoreRaycast));
        for (int i = 0; i < array.Length; i++)
        {
            // Colliders tagged with a "T_Mesh" prefix or exactly "Item" do not block the space.
            // Any other overlapping collider makes the cell occupied.
            if (!((Component) array[i]).tag.StartsWith("T_Mesh") && !((Component) array[i]).CompareTag("Item"))
            {
                return true;
            }
        }
        return false;
    }

    public static void DrawPath(Entity2 _e, PathEntity _path, Color _color)
    {
    }

    /// <summary>
    /// Creates the world folder and the save folder when missing, then writes the header as
    /// "main.ttw" inside the save folder. Both paths follow the prefs or the save override at call
    /// time.
    /// </summary>
    public static void SaveWorldHeader(WorldCreationData _wcd)
    {
        string worldDir = GetWorldDir();
        string saveGameDir = GetSaveGameDir();
        if (!Directory.Exists(worldDir))
        {
            Directory.CreateDirectory(worldDir);
        }
        if (!Directory.Exists(saveGameDir))
        {
            Directory.CreateDirectory(saveGameDir);
        }
        WorldFileHeader worldFileHeader = _wcd.CreateWorldFileHeader();
        worldFileHeader.Save(saveGameDir + "/main.ttw");
    }

    /// <summary>
    /// Saves the header under the world folder before any chunk exists. It then requests each chunk
    /// in the square from -dim/2 to dim/2 inclusive and saves them all. For example, dim 4 and dim
    /// 5 both give -2..2, which is 25 chunks.
    /// </summary>
    public static void CreateFlatWorld(string sLevelName, int dim)
    {
        World world = new World();
        world.Init(null, null, null, null, true);
        IChunkProvider chunkProvider = new ChunkProviderGenerateFlat(dim, sLevelName, "Region");
        chunkProvider.Init(world);
        WorldFileHeader worldFileHeader = new WorldFileHeader();
        worldFileHeader.SetFrom(world, chunkProvider);
        worldFileHeader.ResetDynamicData();
        worldFileHeader.Save(GameUtils.GetRelativePath("Data/Worlds") + "/" + sLevelName + "/main.ttw");
        for (int i = -dim / 2; i <= dim / 2; i++)
        {
            for (int j = -dim / 2; j <= dim / 2; j++)
            {
                chunkProvider.GetChunk(i, j);
            }
        }
        chunkProvider.SaveAll();
    }

    /// <summary>
    /// The 8000 offset shifts time zero into the first day. Time 0 gives (8000/24000)+1 = day 1,
    /// and time 16000 gives 24000/24000+1 = day 2.
    /// </summary>
    public static int GetWorldDay(ulong _worldTime)
    {
        return (int) ((_worldTime + 8000uL) / 24000uL + 1uL);
    }

    public static int GetWorldHour(ulong _worldTime)
    {
        // Gives 0 to 23. Time 0 gives 8000 % 24000 / 1000 = 8, and time 16000 wraps to 0.
        return (int) ((_worldTime + 8000uL) % 24000uL / 1000uL);
    }

    public static int GetWorldMinute(ulong _worldTime)
    {
        // Scales the remainder of each 1000-unit hour to 0 to 59. Time 500 gives 8500 % 1000 =
        // 500, so minute 30.
        return (int) ((float) ((_worldTime + 8000uL) % 1000uL) / 1000f * 60f);
    }

    /// <summary>
    /// Returns the override when set; otherwise it joins the save-folder, world and game-name prefs
    /// with "/". Because these are read on each call, changing the prefs changes every derived
    /// path.
    /// </summary>
    public static string GetSaveGameDir()
    {
        if (overrideSaveGameDir != null)
        {
            return overrideSaveGameDir;
        }
        return GamePrefs.GetString(EnumGamePrefs.SaveGameFolder) + "/"
               + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/"
               + GamePrefs.GetString(EnumGamePrefs.GameName);
    }

    public static void SetOverrideSaveGameDir(string _dir)
    {
        overrideSaveGameDir = _dir;
    }

    /// <summary>
    /// Older layout that keeps saves inside the world's own "Saves" folder. It ignores the
    /// override.
    /// </summary>
    public static string GetOldSaveGameDir()
    {
        return GameUtils.GetRelativePath("Data/Worlds") + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/Saves/" +
               GamePrefs.GetString(EnumGamePrefs.GameName);
    }

    public static string GetPlayerDataDir()
    {
        return GetSaveGameDir() + "/Player";
    }

    public static string GetSaveGameRegionDir()
    {
        return GetSaveGameDir() + "/Region";
    }

    /// <summary>
    /// Default region folder that ships with the named world, separate from the per-save region
    /// folder.
    /// </summary>
    public static string GetSaveGameRegionDirDefault(string _levelName)
    {
        return GameUtils.GetRelativePath("Data/Worlds") + "/" + _levelName + "/Region";
    }

    public static string GetSaveGameRegionDirDefault()
    {
        return GetSaveGameRegionDirDefault(GamePrefs.GetString(EnumGamePrefs.GameWorld));
    }

    public static string GetWorldDir()
    {
        return GameUtils.GetRelativePath("Data/Worlds") + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld);
    }

    /// <summary>
    /// True if the game manager or prefs already say dedicated, or if any command-line argument
    /// exactly equals the configured dedicated-server argument, compared case-sensitively.
    /// </summary>
    public static bool CheckIfStartedAsDedicatedServer()
    {
        if (GameManager.IsDedicatedServer || GamePrefs.GetBool(EnumGamePrefs.DedicatedServer))
        {
            return true;
        }
        string[] commandLineArgs = Environment.GetCommandLineArgs();
        for (int i = 0; i < commandLineArgs.Length; i++)
        {
            if (commandLineArgs[i].Equals(BlockConstants.DedicatedServerArgument))
            {
                return true;
            }
        }
        return false;
    }

    public static void DebugOutputGamePrefs(OutputDelegate _output)
    {
        SortedList<string, string> sortedList = new SortedList<string, string>();
        // Walks the enum values 0 through 90 by integer cast. A value with no enum name becomes
        // its number as a key. `SortedList.Add` throws if two keys collide, and the output comes
        // out alphabetically by name.
        for (int i = 0; i != 91; i++)
        {
            sortedList.Add(string.Empty + (EnumGamePrefs) i,
                string.Format("{0} = {1}", (EnumGamePrefs) i,
                    GamePrefs.GetObject((EnumGamePrefs) i)));
        }
        foreach (string @string in sortedList.Keys)
        {
            _output(sortedList[@string]);
        }
    }

    public static void DebugOutputGameStats(OutputDelegate _output)
    {
        SortedList<string, string> sortedList = new SortedList<string, string>();
        // Same scheme for the stats enum, values 0 through 51.
        for (int i = 0; i != 52; i++)
        {
            sortedList.Add(string.Empty + (EnumGameStats) i,
                string.Format("{0} = {1}", (EnumGameStats) i,
                    GameStats.GetObject((EnumGameStats) i)));
        }
        foreach (string @string in sortedList.Keys)
        {
            _output(sortedList[@string]);
        }
    }

    public static string WorldPosToStr(Vector3 _pos, string _delim)
    {
        // Puts the delimiter between latitude and longitude. (-12.6, y, 30.2) with ", " gives "30
        // N, 13 W", because each magnitude is rounded to a whole number.
        return string.Format("{0}{2}{1}", WorldPosLatToStr(_pos), WorldPosLongToStr(_pos), _delim);
    }

    public static string WorldPosLatToStr(Vector3 _pos)
    {
        // z is the north–south axis. Zero and positive values read as "N".
        return string.Format("{0} {1}", GameUtils.AbsFloat(_pos.z).ToString("0"),
            (_pos.z >= 0f) ? "N" : "S");
    }

    public static string WorldPosLongToStr(Vector3 _pos)
    {
        // x is the east–west axis. Zero and positive values read as "E".
        return string.Format("{0} {1}", GameUtils.AbsFloat(_pos.x).ToString("0"),
            (_pos.x >= 0f) ? "E" : "W");
    }
    
    /// <summary>
    /// Sends the disconnect packet first, then removes and closes the first connected client whose
    /// mapped entity id matches. The loop stops after that client, so at most one connection is
    /// closed.
    /// </summary>
    public static void KickPlayerForEntityId(int _entityId, string _reason)
    {
        SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(_entityId, 1,
            new NetPackage_PlayerDisconnect());
        foreach (ClientInfo clientInfo in SingletonMonoBehaviour<ConnectionManager>.
                     Instance.GetConnectedClients())
        {
            if (_entityId ==
                SingletonMonoBehaviour<ConnectionManager>.Instance.GetEntityIdForClientId(
                    clientInfo.clientId))
            {
                SingletonMonoBehaviour<ConnectionManager>.Instance.RemoveClient(clientInfo.clientId, false);
                Network.CloseConnection(clientInfo.networkPlayer, true);
                break;
            }
        }
    }
}
