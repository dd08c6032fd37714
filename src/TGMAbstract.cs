/*
 * Base for height generators: subclasses take a seed and return a height for x, z and biome
 * intensity, the default normal points straight up, and Init reads BaseHeight from properties,
 * falling back to -15.
 */
using UnityEngine;

public abstract class TGMAbstract
{
	public DynamicProperties properties = new DynamicProperties();
	protected float baseHeight = 0f;
	public abstract void SetSeed(int _seed);
	public abstract float GetValue(float _x, float _z, float _biomeIntens);
	public virtual Vector3 GetNormal(float _x, float _z, float _biomeIntens)
	{
		return Vector3.up;
	}
	public virtual void Init()
	{
		this.baseHeight = (this.properties.Values.ContainsKey("BaseHeight") ? GameUtils.ParseFloat(this.properties.Values["BaseHeight"]) : -15f);
	}
	public virtual float GetBaseHeight()
	{
		return this.baseHeight;
	}
}
