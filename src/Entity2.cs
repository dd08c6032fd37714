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

	public void MarkToUnload()
	{
		this.isMarkedForUnload = true;
	}

	public int EntityId
	{
		get
		{
			return this.entityId;
		}
	}

	public int fd008f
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

	public bool fd00b2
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

	public int entityClass;

	public EntityType entityType;

	// The entity's model.
	public EModelBase emodel;

	public World world;

	public Vector3 position;

	public Vector3 rotation;

	public Vector3 Motion;

	public bool isEntityRemote;

	public bool isMarkedForUnload;

	public int MovementState;

	public float fd00c1;

	public float fd00c0;

	private int health;
}
