/*
 * Stores map objects by type and key and tells ChangedDelegates subscribers of each addition and
 * removal. Adding under a key that is already taken first removes the old object, so subscribers
 * see a removal before the addition.
 */
using System.Collections.Generic;

/// <summary>
/// Keeps one keyed list per map object type, one slot for each type below Last.
/// </summary>
public class MapObjectManager
{
	public event MapObjectManager.MapObjectListChangedDelegate ChangedDelegates;

	private List<DictionaryList<int, MapObject>> objectsByType = new List<DictionaryList<int, MapObject>>();

	public MapObjectManager()
	{
		for (int i = 0; i < (int)EnumMapObjectType.Last; i++)
		{
			this.objectsByType.Add(new DictionaryList<int, MapObject>());
		}
	}

	public void Add(MapObject _mapObject)
	{
		if (this.objectsByType[(int)_mapObject.type].dict.ContainsKey((int)_mapObject.key))
		{
			this.Remove(_mapObject.type, (int)_mapObject.key);
		}
		this.objectsByType[(int)_mapObject.type].Add((int)_mapObject.key, _mapObject);
		if (this.ChangedDelegates != null)
		{
			this.ChangedDelegates(_mapObject.type, _mapObject, true);
		}
	}

	public void Remove(EnumMapObjectType _type, int _key)
	{
		// An unknown key is ignored and no subscriber is notified.
		if (this.objectsByType[(int)_type].dict.ContainsKey(_key))
		{
			// The object is read before removal so that subscribers receive the removed instance.
			MapObject arg = this.objectsByType[(int)_type].dict[_key];
			this.objectsByType[(int)_type].Remove(_key);
			if (this.ChangedDelegates != null)
			{
				this.ChangedDelegates(_type, arg, false);
			}
		}
	}

	public List<MapObject> GetList(EnumMapObjectType _type)
	{
		return this.objectsByType[(int)_type].list;
	}

	public delegate void MapObjectListChangedDelegate(EnumMapObjectType _type, MapObject _mapObject, bool _bAdded);
}
