/*
 * A damage source that also records which entity caused the hit. When the longest constructor is
 * used, it also keeps the hit transform's name, position and UV point, which the position,
 * description and offset overrides return.
 */
using System.Xml.XPath;

using UnityEngine;

public class HitDamageSource : DamageSource
{
    public HitDamageSource(EnumDamageSourceType _damageSourceName, int _damageSourceEntityId) : base(_damageSourceName)
    {        
	    this.damageSourceEntityId = _damageSourceEntityId;       
    }

    public HitDamageSource(EnumDamageSourceType _damageSourceName, int _damageSourceEntityId, Vector3 _direction) : base(_damageSourceName, _direction)
    {
        this.damageSourceEntityId = _damageSourceEntityId;
    }

    /// <summary>
    /// Chains to the direction constructor, so the entity id and direction are set before the hit
    /// details.
    /// </summary>
    public HitDamageSource(EnumDamageSourceType _damageSourceName, int _damageSourceEntityId, Vector3 _direction, string _hitTransformName, Vector3 _hitTransformPosition, Vector2 _uvHit) : this(_damageSourceName, _damageSourceEntityId, _direction)
    {
        this.hitTransformName = _hitTransformName;
        this.hitTransformPosition = _hitTransformPosition;
        this.uvHit = _uvHit;
    }

    /// <summary>
    /// With the shorter constructors this stays at the default Vector3.zero.
    /// </summary>
    public override Vector3 GetPosition()
    {
        return this.hitTransformPosition;
    }

    public override string GetDescription()
    {
        return (this.hitTransformName == null) ? string.Empty : this.hitTransformName;
    }

    public override Vector2 GetOffset()
    {
        return this.uvHit;
    }

    private Vector3 hitTransformPosition;

    private Vector2 uvHit;

    private string hitTransformName;
}
