/*
 * Map marker for a backpack that uses one icon name for both map and compass, is always on the
 * compass and enabled, and sits on layer 0.
 */
using UnityEngine;

public class MapObjectBackpack : MapObject
{
    /// <summary>
    /// Registers the backpack type, position and key with the base, passing null and false for the
    /// remaining arguments.
    /// </summary>
    public MapObjectBackpack(Vector3 _position, int _key)
        : base(EnumMapObjectType.Backpack, _position, _key, null, false)
    {

    }

    public override string GetMapIcon()
    {
        return "map_backpack";
    }
    public override string GetCompassIcon()
    {
        return "map_backpack";
    }

    public override bool IsOnCompass()
    {
        return true;
    }

    public override int GetLayerForMapIcon()
    {
        return 0;
    }

    public override bool IsMapIconEnabled()
    {        
        return true;
    }

    public override void SetPosition(Vector3 _pos)
    {
        this.position = _pos;
    }


    public override bool IsCenterOnLeftBottomCorner()
    {
        return true;
    }


}
