/*
 * Describes one particle effect to spawn: a type or prefab name, position, rotation, colour, light
 * value, optional parent, sound, and a collider flag. It also holds a static map of effect prefabs
 * loaded from Resources. LoadParticleEffects fills that map, and GetDynamicParticleEffect looks
 * names up in it after adding the p_ prefix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct ParticleEffect
{
	/// <summary>
	/// Only prefabs whose names start with this prefix are kept, and lookups prepend it to the
	/// short name they are given.
	/// </summary>
	private const string cPrefix = "p_";

	public ParticleType type;

	public Vector3 pos;

	public Quaternion rot;

	public Color color;

	public Transform parentTransform;

	public float lightValue;

	public string name;

	public string soundName;

	public bool bCreateColliders;

    /// <summary>
    /// This base constructor sets every field, defaulting colour to white, rotation to identity and
    /// the rest to null or false; each other constructor chains down to it.
    /// </summary>
    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue)
    {
        this.type = _type;
        this.pos = _pos;
        this.lightValue = _lightValue;
        this.color = Color.white;
        this.rot = Quaternion.identity;
        this.parentTransform = null;
        this.name = null;
        this.soundName = null;
        this.bCreateColliders = false;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color, Transform _parentTransform) : this(_type, _pos, _lightValue, _color)
    {
        this.parentTransform = _parentTransform;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parentTransform) : this(_type, _pos, _lightValue, _color)
    {
        this.parentTransform = _parentTransform;
        this.soundName = _soundName;
    }

    public ParticleEffect(string _name, Vector3 _pos, Quaternion _rot, float _lightValue, Color _color) : this(_name, _pos, _rot, _lightValue, _color, null, null)
    {
    }

    /// <summary>
    /// The rotation is assigned after chaining because the chained constructors leave it at
    /// identity.
    /// </summary>
    public ParticleEffect(string _name, Vector3 _pos, Quaternion _rot, float _lightValue, Color _color, string _soundName, Transform _parentTransform) : this(_name, _pos, _lightValue, _color, _soundName, _parentTransform, false)
    {
        this.rot = _rot;
    }

    /// <summary>
    /// Name-based effects leave type at its default value.
    /// </summary>
    public ParticleEffect(string _name, Vector3 _pos, float _lightValue, Color _color, string _soundName, Transform _parentTransform, bool _bCreateColliders) : this(default(ParticleType), _pos, _lightValue, _color)
    {
        this.name = _name;
        this.soundName = _soundName;
        this.parentTransform = _parentTransform;
        this.bCreateColliders = _bCreateColliders;
    }

    public ParticleEffect(ParticleType _type, Vector3 _pos, float _lightValue, Color _color) : this(_type, _pos, _lightValue)
    {
        this.color = _color;
    }

    private static Dictionary<string, Transform> dynamicParticleMap = new Dictionary<string, Transform>();

    public static void LoadParticleEffects()
    {
        // Clearing first lets a reload replace the map. Dictionary.Add would throw if two loaded
        // prefabs shared a name.
        ParticleEffect.dynamicParticleMap.Clear();
        UnityEngine.Object[] array = Resources.LoadAll("ParticleEffects", typeof(Transform));
        for (int i = 0; i < array.Length; i++)
        {
            UnityEngine.Object @object = array[i];
            string name = ((Transform)@object).gameObject.name;
            if (name.StartsWith("p_"))
            {
                ParticleEffect.dynamicParticleMap.Add(name, (Transform)@object);
            }
        }
    }

    public static Transform GetDynamicParticleEffect(string _name)
    {
        Transform result;
        // A missing name logs an error and returns null rather than throwing.
        if (ParticleEffect.dynamicParticleMap.ContainsKey("p_" + _name))
        {
            result = ParticleEffect.dynamicParticleMap["p_" + _name];
        }
        else
        {
            Log.Error("Cannot create particle effect with name 'p_" + _name + "'. You have to add it to Resources/ParticleEffects");
            result = null;
        }
        return result;
    }
}
