/*
 * Places a marker on a ring for each compass map object, pointing from the local player toward it.
 * Every frame, Update rebuilds the set of live keys from four map object lists.
 * checkAndAddObjectsOnMap creates or repositions one marker per object. Entries whose key did not
 * appear this frame are dropped and their marker objects destroyed, and both dictionaries share
 * the same keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiCompass : MonoBehaviour
{
	public Transform CompassMarkerPrefab;

	public Transform CompassSubgroup;

	public float CompassSize;

	public Color FriendDotColor;

	private GameManager gameManager;

	protected DictionarySave<long, MapObject> keyToMapObject = new DictionarySave<long, MapObject>();

	protected DictionarySave<long, GameObject> keyToSprite = new DictionarySave<long, GameObject>();

	protected HashSet<long> objectsOnMapAlive = new HashSet<long>();

	public void Start()
	{
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
	}

	public void Update()
	{
		// Nothing is drawn until a world and a local player exist, and existing markers stay as
		// they are.
		if (this.gameManager.World == null || this.gameManager.World.GetLocalPlayer() == null)
		{
			return;
		}
		if (this.CompassMarkerPrefab == null || this.CompassSubgroup == null)
		{
			return;
		}
		EntityPlayer localPlayer = this.gameManager.World.GetLocalPlayer();
		this.objectsOnMapAlive.Clear();
		this.checkAndAddObjectsOnMap(localPlayer, this.gameManager.World.objectsOnMap.GetList(EnumMapObjectType.SleepingBag));
		this.checkAndAddObjectsOnMap(localPlayer, this.gameManager.World.objectsOnMap.GetList(EnumMapObjectType.Player));
		this.checkAndAddObjectsOnMap(localPlayer, this.gameManager.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker));
		this.checkAndAddObjectsOnMap(localPlayer, this.gameManager.World.objectsOnMap.GetList(EnumMapObjectType.Backpack));
		// Keys not seen this frame are only marked here. They are removed afterwards through
		// RemoveAllMarked, whose callbacks do the Remove, and the sprite callback also destroys
		// the marker.
		foreach (long current in this.keyToMapObject.Keys)
		{
			if (!this.objectsOnMapAlive.Contains(current))
			{
				this.keyToMapObject.MarkToRemove(current);
				this.keyToSprite.MarkToRemove(current);
			}
		}
		this.keyToMapObject.RemoveAllMarked(delegate(long _key)
		{
			this.keyToMapObject.Remove(_key);
		});
		this.keyToSprite.RemoveAllMarked(delegate(long _key)
		{
			UnityEngine.Object.Destroy(this.keyToSprite[_key]);
			this.keyToSprite.Remove(_key);
		});
	}

	private void checkAndAddObjectsOnMap(EntityPlayer _lp, List<MapObject> _objectList)
	{
		Vector3 position = _lp.position;
		for (int i = 0; i < _objectList.Count; i++)
		{
			MapObject mapObject = _objectList[i];
			if (mapObject.IsOnCompass())
			{
				// Packs the type into the high 32 bits and the key into the low bits, so objects
				// of different types get different keys; a type value of 2 with key 5 gives
				// 8589934597.
				long num = (long)((int)mapObject.type) << 32 | mapObject.key;
				GameObject gameObject = null;
				GameObject gameObject2 = null;
				if (!this.keyToSprite.ContainsKey(num))
				{
					gameObject = NGUITools.AddChild(this.CompassSubgroup.gameObject, this.CompassMarkerPrefab.gameObject);
					gameObject2 = gameObject.transform.FindChild("Sprite").gameObject;
					gameObject2.GetComponent<UISprite>().spriteName = mapObject.GetCompassIcon();
					this.keyToMapObject[num] = mapObject;
					this.keyToSprite[num] = gameObject;
				}
				else
				{
					gameObject = this.keyToSprite[num];
					gameObject2 = gameObject.transform.FindChild("Sprite").gameObject;
				}
				UISprite component = gameObject2.GetComponent<UISprite>();
				component.color = mapObject.GetMapIconColor();
				// Only the horizontal XZ offset counts. It is normalized and scaled to
				// CompassSize, so an object straight along +x lands at (CompassSize, 0) and is
				// rotated 90 degrees.
				Vector3 vector = mapObject.GetPosition() - position;
				Vector2 normalized = new Vector2(vector.x, vector.z);
				normalized.Normalize();
				normalized *= this.CompassSize;
				gameObject.transform.localPosition = new Vector3(normalized.x, normalized.y, 0f);
				gameObject.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2(normalized.y, normalized.x) + 90f);
				this.objectsOnMapAlive.Add(num);
			}
		}
	}
}
