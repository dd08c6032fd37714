/*
 * A bed block that serves as a player's spawn point. When GetPickupResult runs for a player, it
 * makes this position that player's only spawn point, adds a sleeping bag map marker and places
 * the sibling half beside it by rotation. Other players get an ownership message and are refused
 * pickup. Removal notifies the game manager after the base class clears the sibling.
 */
using System.Collections.Generic;

public class SpawnBedBlock : DirectionalSiblingBlock
{
    public SpawnBedBlock()
    {
    }

    /// <summary>
    /// Rotation 0 puts the sibling at +z, 1 at +x, 2 at -z and 3 at -x; any other rotation gives
    /// zero, which points back at the bed's own cell.
    /// </summary>
    private Vector3i GetSiblingOffset(int rotation)
    {
        switch (rotation)
        {
            case 0:
                return new Vector3i(0, 0, 1);
            case 1:
                return new Vector3i(1, 0, 0);
            case 2:
                return new Vector3i(0, 0, -1);
            case 3:
                return new Vector3i(-1, 0, 0);
            default:
                return Vector3i.zero;
        }
    }

    public override bool CanPlaceAt(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        if (!base.CanPlaceAt(_world, _clrIdx, _blockPos, _blockValue))
        {
            return false;
        }
        // The cell the sibling would occupy must be air; with an unknown rotation the offset is
        // zero, so the bed's own cell is tested.
        return _world.GetBlock(_clrIdx, _blockPos + GetSiblingOffset(_blockValue.Rotation)).Equals(BlockValue.Air);
    }

    public override BlockValue GetPickupResult(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
    {
        // Only players get the spawn point, marker and sibling, and Set replaces their whole spawn
        // list with this one position; other entities get the value back unchanged.
        if (_ea is EntityPlayer)
        {
            ((EntityPlayer)_ea).SpawnPoints.Set(new List<Vector3i>() { _blockPos });
            ((EntityPlayer)_ea).selectedSpawnPointKey = _ea.EntityId;
            // The marker is tied to the player's entity id at the bed's block position.
            _world.GetGameManager().World.objectsOnMap.Add(new MapObject(EnumMapObjectType.SleepingBag, _blockPos.ToVector3(), _ea.EntityId, null, false));
            BlockValue sibling = SiblingBlockValue;
            sibling.Rotation = _blockValue.Rotation;
            // The sibling takes the bed's rotation and goes to the same offset that CanPlaceAt
            // checked.
            _world.SetBlockRPC(_clrIdx, _blockPos + GetSiblingOffset(_blockValue.Rotation), sibling);
        }
        return _blockValue;
    }

    public override void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemovedFromChunk(_world, _chunk, _blockPos, _blockValue);
        // Runs after the base call has already cleared the sibling.
        _world.GetGameManager().SpawnPointRemoved(_blockPos.x, _blockPos.y, _blockPos.z);
    }

    /// <summary>
    /// Scans every player's spawn points for an exact x, y, z match, and the first match decides.
    /// It is true only when the owner differs from entity; ownerId is set to the owner, or to
    /// InvalidEntityId when nobody owns the spot.
    /// </summary>
    private bool IsOwnedByOtherPlayer(GameWorld world, BlockValue blockValue, Vector3i blockPos, EntityAlive entity, out int ownerId)
    {
        List<EntityPlayer> players = world.GetPlayers();
        for (int i = 0; i < players.Count; i++)
        {
            for (int j = 0; j < players[i].SpawnPoints.Count; j++)
            {
                if (players[i].SpawnPoints[j].x == blockPos.x)
                {
                    if (players[i].SpawnPoints[j].y == blockPos.y)
                    {
                        if (players[i].SpawnPoints[j].z == blockPos.z)
                        {
                            ownerId = players[i].EntityId;
                            // entity is dereferenced only when a match is found.
                            return !(entity.EntityId == players[i].EntityId);
                        }
                    }
                }
            }
        }
        ownerId = Entity2.InvalidEntityId;
        return false;
    }

    public override string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
    {
        int ownerId;
        if (!IsOwnedByOtherPlayer(_world, _blockValue, _blockPos, _entityFocusing, out ownerId))
        {
            return base.GetActivationText(_world, _blockValue, _blockPos, _entityFocusing);
        }
        EntityAlive owner = _world.GetEntity(ownerId) as EntityAlive;
        // Falls back to a fixed phrase when the owner is not loaded as an EntityAlive.
        string ownerName = owner != null ? owner.EntityName : "an unknown player";
        // The block name comes from the localized texture name for Meta2.
        return string.Format("{0} is owned by {1}", Localization.Get(GetBlockNameForTexture(_blockValue.Meta2)), ownerName);
    }

    public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        int ownerId;
        if (!IsOwnedByOtherPlayer(_world, _blockValue, _blockPos, _player, out ownerId))
        {
            // Owners and unowned beds use the normal pickup; anyone else is refused.
            return base.TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
        }
        return false;
    }
}
