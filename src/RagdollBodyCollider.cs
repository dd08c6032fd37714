/*
 * Describes one ragdoll collider shape and puts it on a bone. The constructor chosen sets the type
 * field: 2 for a box, 0 for a sphere and 1 for a capsule. The capsule constructor chains to the
 * sphere one and then overrides type. AttachCollider gives the bone a Rigidbody and a
 * RootTransformRefEntity that points at the entity root. It then adds a collider of the matching
 * shape if the bone has none, and copies the shape values and tag onto it.
 */
using UnityEngine;

public class RagdollBodyCollider
{
    public int type;
    public float radius;
    public float height;
    public Vector3 center;
    public Vector3 size;
    public int direction;
    public string tag;
    public string hitTag;
    /// <summary>
    /// Whether the bone goes physical when the ragdoll is turned on.
    /// </summary>
    public bool bUseForRagdoll;
    /// <summary>
    /// Whether the bone's collider stays on while the ragdoll is off.
    /// </summary>
    public bool bUseForCollision;
    /// <summary>
    /// Upper-body parts are the only ones that can go physical when RagdollEntity enables the upper
    /// body alone.
    /// </summary>
    public bool bUpperBody;

    //box colliders
    public RagdollBodyCollider(Vector3 _center, Vector3 _size, string _tag, string _hitTag, bool _bUpperBody, bool _bUseForRagdoll, bool _bUseForCollision)
    {
        type = 2;
        size = _size;
        center = _center;
        tag = _tag;
        hitTag = _hitTag;
        bUpperBody = _bUpperBody;
        bUseForCollision = _bUseForCollision;
        bUseForRagdoll = _bUseForRagdoll;
    }

    //sphere collider
    public RagdollBodyCollider(float _radius, Vector3 _center, string _tag, string _hitTag, bool _bUpperBody, bool _bUseForRagdoll, bool _bUseForCollision)
    {
        type = 0;
        radius = _radius;
        center = _center;
        tag = _tag;
        hitTag = _hitTag;
        bUpperBody = _bUpperBody;
        bUseForCollision = _bUseForCollision;
        bUseForRagdoll = _bUseForRagdoll;
    }

    /// <summary>
    /// Radius, center, tags and flags come from the sphere constructor; only the capsule's extra
    /// values and type are set here.
    /// </summary>
    public RagdollBodyCollider(float _radius, float _height, Vector3 _center, int _direction, string _tag, string _hitTag, bool _bUpperBody, bool _bUseForRagdoll, bool _bUseForCollision) : this(_radius, _center, _tag, _hitTag, _bUpperBody, _bUseForRagdoll, _bUseForCollision)
    {
        type = 1;
        direction = _direction;
        height = _height;
    }

    public void AttachCollider(Transform _t, Transform _rootTransform)
    {
        if (_t.rigidbody == null)
            _t.gameObject.AddComponent<Rigidbody>();

        if (_t.gameObject.GetComponent<RootTransformRefEntity>() == null)
            _t.gameObject.AddComponent<RootTransformRefEntity>();

        // Assigned on every call, so attaching again after a model switch points the reference at
        // the current root.
        _t.gameObject.GetComponent<RootTransformRefEntity>().RootTransform = _rootTransform;

        if (type == 2)
        {
            if (_t.gameObject.collider == null)
                _t.gameObject.AddComponent<BoxCollider>();

            var _BoxCollider = _t.gameObject.GetComponent<BoxCollider>();
            _BoxCollider.size = size;
            _BoxCollider.center = center;
            // Setting tag on the collider sets the GameObject's tag; hitTag is not applied here
            // and is only compared in RagdollEntity.
            _BoxCollider.tag = tag;
        }

        if (type == 1)
        {
            if (_t.gameObject.collider == null)
                _t.gameObject.AddComponent<CapsuleCollider>();

            var _CapsuleCollider = _t.gameObject.GetComponent<CapsuleCollider>();
            _CapsuleCollider.radius = radius;
            _CapsuleCollider.height = height;
            _CapsuleCollider.center = center;
            // Unity capsule axis index: 0 is X, 1 is Y, 2 is Z; the ragdoll table uses 0 for every
            // capsule.
            _CapsuleCollider.direction = direction;
            _CapsuleCollider.tag = tag;
        }

        if (type == 0)
        {
            if (_t.gameObject.collider == null)
                _t.gameObject.AddComponent<SphereCollider>();

            var _SphereCollider = _t.gameObject.GetComponent<SphereCollider>();
            _SphereCollider.radius = radius;
            _SphereCollider.center = center;
            _SphereCollider.tag = tag;
        }
    }
}
