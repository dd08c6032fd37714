using UnityEngine;

/// <summary>
/// Something shown on the map and the compass, kept by the world's MapObjectManager under its type
/// and key; one tied to an entity stands where the entity stands.
/// </summary>
public class MapObject
{
	public EnumMapObjectType type;

	public long key;

	protected Vector3 position;

	protected Entity2 entity;

	public MapObject(EnumMapObjectType _type, Vector3 _position, long _key, Entity2 _entity, bool _bSelectable)
	{
		this.type = _type;
		this.position = _position;
		this.key = _key;
		this.entity = _entity;
	}

	public virtual Vector3 GetPosition()
	{
		return (this.entity != null) ? this.entity.GetPosition() : this.position;
	}

	public virtual void SetPosition(Vector3 _pos)
	{
		this.position = _pos;
	}

	public virtual Vector3 GetRotation()
	{
		return (this.entity != null) ? this.entity.rotation : Vector3.zero;
	}

	public virtual string GetMapIcon()
	{
		return "map_" + this.type.ToString().ToLower();
	}

	public virtual string GetCompassIcon()
	{
		return this.GetMapIcon();
	}

	public virtual bool IsOnCompass()
	{
		return true;
	}

	public virtual int GetLayerForMapIcon()
	{
		return 0;
	}

	public virtual bool IsMapIconEnabled()
	{
		return true;
	}

	public virtual bool IsMapIconBlinking()
	{
		return false;
	}

	public virtual bool IsCenterOnLeftBottomCorner()
	{
		return false;
	}

	/// <summary>
	/// The name written under the icon; null writes none.
	/// </summary>
	public virtual string GetName()
	{
		return null;
	}

	public virtual Color GetMapIconColor()
	{
		return Color.white;
	}

	public virtual Vector3 GetMapIconScale()
	{
		return Vector3.one;
	}
}
