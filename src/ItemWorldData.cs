/*
 * Holds what an item lying in the world refers to: the game manager, its item entity and that
 * entity's world, and the id of the entity it belongs to.
 */
using UnityEngine;

public class ItemWorldData
{
    public IGameManager gameManager;

    public GameWorld world;

    public EntityItem entityItem;

    public int belongsEntityId;

    public ItemWorldData(IGameManager _gm, ItemValue _itemValue, EntityItem _entityItem, int _belongsEntityId)
    {
        this.gameManager = _gm;
        this.world = _entityItem.world;
        this.entityItem = _entityItem;
        this.belongsEntityId = _belongsEntityId;
    }
}
