/*
 * Gives a block a lockable storage container that players can search, lock, unlock or open through
 * a keypad. ParseProperties reads a loot list index, and OnBlockAddedToChunk uses it to create the
 * container with the matching size. GetActivationCommands sets the enabled flag of each menu entry
 * from the lock state, ownership and the owner's access list. TryExecuteActivation handles the
 * chosen entry by its index in that same array. Both TryExecuteActivation and TryPickup first move
 * down past a door below, and Search ends in TryPickup, which asks the server to lock the
 * container for the player.
 */
using System;
using UnityEngine;

/// <summary>
/// A block implementing an enhanced lock mechanism
/// </summary>
public class LockedContainerBlock : Block
{
    /// <summary>
    /// Index into LootContainer.lootList, set by ParseProperties and used to size each new
    /// container.
    /// </summary>
    protected int lootList = 0;
    /// <summary>
    /// One array per block instance, shared by every call to GetActivationCommands, which rewrites
    /// its enabled flags and returns it; entries 0 to 3 match the cases in TryExecuteActivation.
    /// </summary>
    BlockActivationCommand[] cmds = new BlockActivationCommand[]
    {
        new BlockActivationCommand("Search", "search", false),
        new BlockActivationCommand("lock", "locked", false),
        new BlockActivationCommand("unlock", "unlocked", false),
        new BlockActivationCommand("keypad", "keypad", false),
    };

    protected static string PropLootList = "LootList";
    public override void ParseProperties()
    {
        base.ParseProperties();
        // A block definition without a LootList property stops parsing with an exception.
        if (!Properties.Values.ContainsKey(PropLootList))
        {
            throw new System.Exception("Block with id " + this.BlockId + " doesnt have a loot list");
        }
        // If the value is not an integer, TryParse sets lootList to 0, so loot list 0 is used.
        int.TryParse(Properties.Values[PropLootList], out lootList);
    }

    /// <summary>
    /// Empties the block's tile entity and gives it to the player who steps on it
    /// </summary>
    public override void OnPlayerStep(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
    {
        // This is a direct cast, so a tile entity of another type here throws instead of giving
        // null.
        SecureTileEntity2 lockTileEntity = (SecureTileEntity2)_world.GetTileEntity(_blockPos);
        if (lockTileEntity != null)
        {
            // The contents are cleared for any entity that steps on the block, but only a player
            // becomes the owner, with player storage turned on.
            lockTileEntity.SetEmpty();
            if (_ea != null && _ea.entityType == EntityType.Player)
            {
                string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_ea.EntityName);
                lockTileEntity.bPlayerStorage = true;
                lockTileEntity.SetOwner(playerId);
            }
        }
    }

    /// <summary>
    /// A method that handles setting the block's activation text based on their current lock state
    /// </summary>
    /// <returns>Returns a string representing the activation text to be shown</returns>
    public override string GetActivationText(GameWorld world, BlockValue blockValue, Vector3i blockPos, EntityAlive player)
    {
        SecureTileEntity2 lockTileEntity = (SecureTileEntity2)world.GetTileEntity(blockPos);
        // The shown name is the localized texture name of the block type.
        string s = Localization.Get(Block.BlocksById[blockValue.type].GetBlockNameForTexture(blockValue.texture));
        if (lockTileEntity != null)
        {
            // Both tooltips get the same two format arguments: the label of input key 8 and the
            // block name.
            if (!lockTileEntity.IsLocked())
                return string.Format(Localization.Get("tooltipUnlocked"), CustomInputs.Instance.inputKey[8], s);

            return string.Format(Localization.Get("tooltipLocked"), CustomInputs.Instance.inputKey[8], s);
        }

        // With no container here, no activation text is shown.
        return string.Empty;
    }

    /// <summary>
    /// Returns the context menu options for the current player and this block
    /// </summary>
    public override BlockActivationCommand[] GetActivationCommands(GameWorld world, BlockValue blockValue, Vector3i blockPos, EntityAlive entityFocusing)
    {
        SecureTileEntity2 tileEntitySecureLootContainer = (SecureTileEntity2)world.GetTileEntity(blockPos);
        if (tileEntitySecureLootContainer == null)
            return new BlockActivationCommand[0];

        string playerId = SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityFocusing.EntityName);
        PersistentPlayerData persistentPlayerData = world.GetGameManager().GetPersistentPlayerList().GetPlayerData(tileEntitySecureLootContainer.GetOwner());
        // True only for a player who is not the owner but is in the owner's access list; missing
        // player data or a null list make it false.
        bool flag = !tileEntitySecureLootContainer.IsOwner(playerId) && (persistentPlayerData != null && persistentPlayerData.ACL != null && persistentPlayerData.ACL.Contains(playerId));
        cmds[0].enabled = true;
        // Lock is offered on an unlocked container to the owner or to a player in the owner's
        // list.
        cmds[1].enabled = !tileEntitySecureLootContainer.IsLocked() && (tileEntitySecureLootContainer.IsOwner(playerId) || flag);
        // Unlock is offered only to the owner, not to players in the list.
        cmds[2].enabled = tileEntitySecureLootContainer.IsLocked() && tileEntitySecureLootContainer.IsOwner(playerId);
        // Because && binds tighter than ||, this reads as (not allowed and has a password and
        // locked) or owner, so the owner always sees the keypad.
        cmds[3].enabled = !tileEntitySecureLootContainer.IsUserAllowed(playerId) && tileEntitySecureLootContainer.HasPassword() && tileEntitySecureLootContainer.IsLocked() || tileEntitySecureLootContainer.IsOwner(playerId);
        return cmds;
    }

    /// <summary>
    /// Event handler for when the block is added to the chunk
    /// Sets up the tile entity, provided it doesn't already exist
    /// </summary>
    public override void OnBlockAddedToChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockAddedToChunk(world, _chunk, _blockPos, _blockValue);
        SecureTileEntity2 tileEntityLock = (SecureTileEntity2)world.GetTileEntity(_blockPos);
        // An existing container is kept, so its contents and lock state stay when the block is
        // added again.
        if (tileEntityLock == null)
        {
            SecureTileEntity2 tileEntityLock2 = new SecureTileEntity2(_chunk);
            // World.toBlock turns the world position into a position local to the chunk.
            tileEntityLock2.localChunkPos = World.toBlock(_blockPos);
            tileEntityLock2.lootListIndex = (ushort)lootList;
            // The container size comes from the loot list, so lootList must be a valid index into
            // LootContainer.lootList.
            tileEntityLock2.SetContainerSize(LootContainer.lootList[lootList].size);
            _chunk.AddTileEntity(tileEntityLock2);
        }
    }

    /// <summary>
    /// Event handler for when the block is removed from the chunk
    /// </summary>
    public override void OnBlockRemovedFromChunk(GameWorld world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
    {
        base.OnBlockRemovedFromChunk(world, _chunk, _blockPos, _blockValue);
        SecureTileEntity2 tileEntityLock = (SecureTileEntity2)world.GetTileEntity(_blockPos);
        if (tileEntityLock != null)
        {
            // Only the touched flags are reset; the tile entity is not removed here.
            tileEntityLock.bTouched = false;
            tileEntityLock.bWasTouched = false;
        }
    }

    /// <summary>
    /// Empty override so nothing extra happens when the block is destroyed
    /// </summary>
    public override void OnBlockDestroyed(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
    {
    }    

    /// <summary>
    /// Handler for clicking on things in the context menu
    /// </summary>
    /// <param name="_indexInBlockActivationCommands">The id in GetActivationCommands we want to handle</param>
    public override bool TryExecuteActivation(int _indexInBlockActivationCommands, GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        // If the block directly below has the Door tag, the call moves one block down and runs
        // again, so it keeps moving down as long as doors are found below.
        BlockValue block = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
        if (Block.BlocksById[block.type].HasTag(BlockTags.Door))
        {
            _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
            return TryExecuteActivation(_indexInBlockActivationCommands, _world, _cIdx, _blockPos, _blockValue, _player);
        }

        SecureTileEntity2 lockTileEntity = (SecureTileEntity2)_world.GetTileEntity(_blockPos);
        if (lockTileEntity == null)
            return false;

        switch (_indexInBlockActivationCommands)
        {
            case 0:
                // A locked container refuses Search, with a sound, to players who are not allowed;
                // anyone else goes through the same path as the activate key.
                if (lockTileEntity.IsLocked() && !lockTileEntity.IsUserAllowed(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(_player.EntityName)))
                {
                    _player.PlayOneShot("Misc/locked");
                    return false;
                }
                return TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
            case 1:
                lockTileEntity.SetLocked(true);
                _player.PlayOneShot("Misc/locking");
                _world.GetGameManager().ShowTooltip("containerLocked");
                return true;
            case 2:
                lockTileEntity.SetLocked(false);
                _player.PlayOneShot("Misc/unlocking");
                _world.GetGameManager().ShowTooltip("containerUnlocked");
                return true;
            case 3:
                // The keypad window is opened first and then given this container to work on.
                _world.GetGameManager().GetWindowManager().Open(KeypadWindow.ID, true);
                NGuiKeypad.Instance.SecureTileEntity = lockTileEntity;
                return true;
        }

        // Any index other than 0 to 3 is not handled and returns false.
        return false;
    }

    /// <summary>
    /// Handler for when the player uses the activate key while looking at the block
    /// </summary>
    public override bool TryPickup(GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
    {
        BlockValue block = _world.GetBlock(_blockPos.x, _blockPos.y - 1, _blockPos.z);
        if (Block.BlocksById[block.type].HasTag(BlockTags.Door))
        {
            _blockPos = new Vector3i(_blockPos.x, _blockPos.y - 1, _blockPos.z);
            return TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
        }

        SecureTileEntity2 lockTileEntity = (SecureTileEntity2)_world.GetTileEntity(_blockPos);
        if (lockTileEntity == null)
        {
            return false;
        }

        _player.AimingGun = false;
        Vector3i worldPos = lockTileEntity.ToWorldPos();
        // The current touched state is copied into bWasTouched before the server is asked for the
        // lock.
        lockTileEntity.bWasTouched = lockTileEntity.bTouched;
        // The container is given by its world position and entity id, together with the id of the
        // player asking.
        _world.GetGameManager().TELockServer(worldPos.x, worldPos.y, worldPos.z, lockTileEntity.entityId, _player.entityId);
        return true;
    }
}
