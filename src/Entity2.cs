using UnityEngine;

/// <summary>
/// Base of every entity in a world: its id and class, position, motion and health.
/// </summary>
public class Entity2 : MonoBehaviour
{
	public const int InvalidEntityId = -1;

	public const int InvalidId = -1;

	public Vector3i GetBlockPosition()
	{
		return World.worldToBlockPos(this.position);
	}

	public Vector3 GetPosition()
	{
		return this.position;
	}

	// How brightly the world lights the entity's block, from 0 to 1.
	public float GetLightBrightness()
	{
		return this.world.GetLightBrightness(this.GetBlockPosition());
	}

	public float GetWeight()
	{
		return 1f;
	}

	/// <summary>
	/// Takes the damage off the health and returns how much was dealt.
	/// </summary>
	public virtual int DamageEntity(DamageSource _damageSource, int _strength)
	{
		this.Health -= _strength;
		return _strength;
	}

	public virtual bool IsDead()
	{
		return false;
	}

	/// <summary>
	/// Once it is in the world: an entity whose class names a model gets it (EntityClass.modelType).
	/// </summary>
	public virtual void OnAddedToWorld()
	{
		EntityClass ec;
		if (EntityClass.list.TryGetValue(this.entityClass, out ec) && ec.modelType != null)
		{
			this.emodel = (EModelBase)this.gameObject.AddComponent(ec.modelType);
			this.emodel.Init(this.world, ec);
		}
	}

	// One game tick of the entity.
	public virtual void OnUpdateLive()
	{
	}

	public float GetDistanceSq(Entity2 _other)
	{
		return (_other.position - this.position).sqrMagnitude;
	}

	// What a character controller moving it ran into.
	public virtual void OnControllerColliderHit(ControllerColliderHit _hit)
	{
	}

	public void MarkToUnload()
	{
		this.isMarkedForUnload = true;
	}

	public void SetPosition(Vector3 _pos)
	{
		this.position = _pos;
		this.transform.position = _pos;
	}

	public void SetRotation(Vector3 _rot)
	{
		this.rotation = _rot;
		this.transform.eulerAngles = _rot;
	}

	/// <summary>
	/// While the entity is moveable (in the entity editor) it stands where oldPos is put, else oldPos follows it.
	/// </summary>
	protected void LateUpdate()
	{
		if (this.isMoveable)
		{
			this.SetPosition(this.oldPos);
		}
		else
		{
			this.oldPos = this.position;
		}
	}

	public void SetSpawnerSource(EnumSpawnerSource _source)
	{
		this.spawnerSource = _source;
	}

	/// <summary>
	/// What a player looking at the entity can do with it; an entity of its own offers nothing.
	/// </summary>
	public virtual EntityActivationCommand[] GetActivationCommands(Vector3i _tePos, EntityAlive _entityFocusing)
	{
		return new EntityActivationCommand[0];
	}

	public virtual bool OnEntityActivated(int _indexInBlockActivationCommands, Vector3i _tePos, EntityAlive _entityFocusing)
	{
		return false;
	}

	public int EntityId
	{
		get
		{
			return this.entityId;
		}
	}

	public bool isRemote
	{
		get
		{
			return this.isEntityRemote;
		}
	}

	/// <summary>
	/// Where a smell the entity gives off is placed: at the entity.
	/// </summary>
	public Vector3 SmellDistraction
	{
		get
		{
			return this.position;
		}
	}

	public virtual int Health
	{
		get
		{
			return this.health;
		}
		set
		{
			this.health = value;
		}
	}

	public int entityId = Entity2.InvalidEntityId;

	// Entities made since the start.
	public static int InstanceCount;

	public Entity2()
	{
		Entity2.InstanceCount++;
	}

	// The chunk the entity is in.
	public Vector3i chunkPosAddedEntityTo
	{
		get { return new Vector3i(World.toChunkXZ((int)Mathf.Floor(this.position.x)), World.ToChunkY((int)Mathf.Floor(this.position.y)), World.toChunkXZ((int)Mathf.Floor(this.position.z))); }
	}

	// The id of the entity this machine's player plays.
	public static int LocalEntityId = Entity2.InvalidEntityId;

	public const int DimensionNone = -1;

	// The dimension of the world the entity is in.
	public int Dimension;

	public EnumSpawnerSource spawnerSource;

	public bool isMoveable;

	public Vector3 oldPos;

	public int entityClass;

	public EntityType entityType;

	// The entity's model.
	public EModelBase emodel;

	public World world;

	public Vector3 position;

	public Vector3 rotation;

	public Vector3 Motion;

	// Its box's width and depth; EntityAlive adds its height.
	public float width = 0.6f;

	public float depth = 0.6f;

	public bool isEntityRemote;

	public bool isMarkedForUnload;

	public int MovementState;

	public float speedForward;

	public float speedStrafe;

	private int health;
}
