/*
 * Waypoint marker of type MapMarker that shows the waypoint icon on both map and compass. It is
 * always enabled, uses icon layer 0, is anchored at its bottom-left corner, and can be moved
 * through SetPosition.
 */
using UnityEngine;

public class MapObjectMarker : MapObject
{
	public MapObjectMarker(Vector3 _position, long _key) : base(EnumMapObjectType.MapMarker, _position, _key, null, false)
	{
	}

	public override string GetMapIcon()
	{
		return "map_waypoint";
	}

	public override string GetCompassIcon()
	{
		return "map_waypoint";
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
