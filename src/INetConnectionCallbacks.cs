/*
 * Handlers that a network connection calls for player entry, spawning, data saving and
 * disconnects, for world and cluster setup, block changes, config files, RPCs and persistent
 * player events. GetGameStateManager is the only member that returns a value; every other member
 * reports an event.
 */
using UnityEngine;

public interface INetConnectionCallbacks
{
    void RequestToEnterGame(int _playerId, string _name);

    void RequestToSpawnPlayer(int _playerId, string _name, string _skinName, string _skinTexture, int _chunkViewDim);

    void SavePlayerData(int _clientId, PlayerDataFile _playerDataFile);

    void PlayerDisconnected(int _clientId);

    /// <summary>
    /// Applies a block package to every client except the given one.
    /// </summary>
    void SetBlocksOnClients(int _exceptThisClient, NetPackage_SetBlock _package);

    void RemoveChunk(long _chunkKey);

    void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList);

    /// <summary>
    /// Carries a cluster's id, its block size, an infinite-terrain flag, its min and max bounds,
    /// and a position and rotation.
    /// </summary>
    void ChunkClusterInfo(int _id, int _blockSize, bool _bInifiniteTerrain, Vector2i _cMin, Vector2i _cMax, string _pname, Vector3 _pos, Quaternion _rot);

    void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile);

    void PlayerDenied(string _reason);

    void PersistentPlayerLogin(PersistentPlayerData ppData);

    GameStateManager GetGameStateManager();

    void ConfigFileReceived(string _name, byte[] _data);

    void SetPlayerSpawnPointList(SpawnPointList _startPoints);

    void ChangeBlocks(string persistentPlayerId, System.Collections.Generic.List<BlockChangeInfo> _blocks);

    void SimpleRPC(int _entityId, SimpleRPCType _rpcType, bool _bExeLocal, bool _bOnlyLocal);

    void PersistentPlayerEvent(string playerID, string otherPlayerID, EnumPersistentPlayerDataReason reason);
}
