/*
 * Holds the data for one map blip as public fields only: where and how far it reaches, its timing
 * and fade values, and the sprite object that draws it.
 */
using UnityEngine;

public class BlipMapObject
{
	public Vector3 pos;

	public float range;

	public float ttl;

	public float time;

	public float speed;

	public float alpha;

	public float alphaSpeed;

	public GameObject go;

	public UISprite sprite;

	public string spriteName;
}
