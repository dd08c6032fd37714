/*
 * Each frame, Update turns the entity's motion and death state into Animator parameters, and
 * LateUpdate then leans the spine by the entity's pitch. Awake finds the entity and the
 * Graphics/Model root. SwitchModelAndView must run before anything else, because it sets
 * bipedTransform and anim. Until then anim is null, so Update and LateUpdate return at once, and
 * the setters that call anim would throw. While the ragdoll flag is set, both per-frame passes
 * stop and the body is left to physics.
 */
using UnityEngine;

/// <summary>
/// Drives a biped's Animator from its entity: the entity's Graphics/Model holds the models, the one
/// named by SwitchModelAndView is animated. Each frame the animator gets the entity's movement, and
/// the Start... calls set the parameters of attacks, hits, jumps and death; the timers answer the
/// Is...Playing queries.
/// </summary>
public class AvatarBipedController : MonoBehaviour, IAvatarController
{
	protected virtual void Awake()
	{
		this.entityLiving = this.GetComponent<EntityAlive>();
		this.modelTransform = this.transform.Find("Graphics/Model");
		this.assignStates();
	}

	protected virtual void assignStates()
	{
		// Subclasses override assignStates to hash their own state paths; StartDeathAnimation
		// plays whatever hash deathState ends up holding.
		this.deathState = Animator.StringToHash("Base Layer.Death");
	}

	protected virtual void setLayerWeights()
	{
	}

	protected virtual void updateLayerStateInfo()
	{
		this.currentBaseState = this.anim.GetCurrentAnimatorStateInfo(0);
	}

	protected virtual void updateSpineRotation()
	{
		// The spine leans by the entity's pitch.
		Transform spine = this.bipedTransform.Find("Bip001/Bip001 Pelvis/Bip001 Spine");
		if (spine != null)
		{
			// This replaces the spine's local rotation outright, so any spine rotation from the
			// animation is dropped for that frame.
			spine.localRotation = Quaternion.Euler(0f, 0f, -this.entityLiving.rotation.x);
		}
	}

	public virtual void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
		this.bipedTransform = this.modelTransform.Find(_modelName);
		this.modelName = _modelName;
		this.bMale = _bMale;
		this.bFPV = _bFPV;
		// The Animator is taken from the chosen child model, so switching models also switches
		// which Animator gets every later parameter.
		this.anim = this.bipedTransform.GetComponent<Animator>();
		this.setLayerWeights();
	}

	protected virtual void Update()
	{
		// The active-in-hierarchy check also covers SetVisible(false), since hiding the model root
		// deactivates the chosen child too.
		if (this.anim == null || this.isRagdoll || !this.bipedTransform.gameObject.activeInHierarchy)
		{
			return;
		}
		this.updateLayerStateInfo();
		// Forward and strafe speed in the entity's own frame, from its motion of the last tick.
		Vector3 motion = Quaternion.Euler(0f, -this.entityLiving.rotation.y, 0f) * this.entityLiving.motion;
		this.anim.SetFloat("Forward", motion.z * 20f);
		this.anim.SetFloat("Strafe", motion.x * 20f);
		// The threshold is on squared speed, so the entity counts as moving only above 0.01
		// horizontal units per tick; for example, a motion of 0.005 on each axis stays idle.
		this.anim.SetBool("IsMoving", motion.x * motion.x + motion.z * motion.z > 0.0001f);
		this.anim.SetBool("IsDead", this.entityLiving.IsDead());
		// The bool just written is read back, so IdleTime drops to 0 on any movement and otherwise
		// grows by the frame time.
		if (this.anim.GetBool("IsMoving"))
		{
			this.idleTime = 0f;
		}
		else
		{
			this.idleTime += Time.deltaTime;
		}
		this.anim.SetFloat("IdleTime", this.idleTime);
	}

	protected virtual void LateUpdate()
	{
		if (this.anim == null || this.isRagdoll)
		{
			return;
		}
		// Unity applies animation between Update and LateUpdate, so setting the spine here
		// overrides the animated pose; set in Update, it would be overwritten.
		this.updateSpineRotation();
	}

	public virtual bool IsAnimationAttackPlaying()
	{
		return this.timeAttackAnimationPlaying > 0f;
	}

	public virtual void StartAnimationAttack()
	{
		this.idleTime = 0f;
		this.timeAttackAnimationPlaying = 0.3f;
	}

	public virtual bool IsAnimationUsePlaying()
	{
		return this.timeUseAnimationPlaying > 0f;
	}

	public virtual void StartAnimationUse()
	{
		this.idleTime = 0f;
		this.timeUseAnimationPlaying = 0.3f;
	}

	public virtual bool IsAnimationSpecialAttackPlaying()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack()
	{
	}

	public virtual bool IsAnimationSpecialAttack2Playing()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack2()
	{
	}

	public virtual bool IsAnimationRagingPlaying()
	{
		return false;
	}

	public virtual void StartAnimationRaging()
	{
	}

	public virtual Texture2D GetTexture()
	{
		return null;
	}

	public virtual void SetAlive()
	{
		this.anim.SetBool("IsDead", false);
	}

	public virtual void SetWalkingSpeed(float _f)
	{
		this.anim.SetFloat("WalkSpeed", _f);
	}

	public virtual void SetHeadAngles(float _nick, float _yaw)
	{
	}

	public virtual void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
	{
	}

	public virtual void SetAiming(bool _bEnable)
	{
		this.anim.SetBool("IsAiming", _bEnable);
	}

	public virtual void SetCrouching(bool _bEnable)
	{
		this.anim.SetBool("IsCrouching", _bEnable);
	}

	public virtual void SetVisible(bool _b)
	{
		// The whole model root is toggled, not just the chosen model.
		this.modelTransform.gameObject.SetActive(_b);
	}

	/// <summary>
	/// While the ragdoll has the body, the animator's parameters are left alone.
	/// </summary>
	public virtual void SetRagdollEnabled(bool _b)
	{
		this.isRagdoll = _b;
	}

	public virtual void StartAnimationReloading()
	{
		this.anim.SetBool("Reload", true);
	}

	public virtual void StartAnimationJumping()
	{
		this.anim.SetBool("Jump", true);
	}

	public virtual void StartAnimationFiring()
	{
		this.idleTime = 0f;
		this.anim.SetBool("Firing", true);
	}

	public virtual void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random)
	{
		this.idleTime = 0f;
		this.anim.SetInteger("HitBodyPart", (int)_bodyPart);
		this.anim.SetInteger("HitDirection", _dir);
		this.anim.SetInteger("HitDamage", _hitDamage);
		this.anim.SetFloat("HitRandomValue", random);
	}

	public virtual bool IsAnimationHitRunning()
	{
		return false;
	}

	public virtual void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
	{
		this.anim.SetBool("IsDead", true);
		this.anim.SetInteger("DeathBodyPart", (int)_bodyPart);
		// Playing the death state on layer 0 jumps straight to it rather than waiting for a
		// transition on IsDead.
		this.anim.Play(this.deathState, 0);
	}

	public virtual void SetInRightHand(Transform _transform)
	{
		// Setting parent keeps the item's world pose, so callers must set its local position
		// afterwards. If the hand bone is missing, Find gives null and the item becomes a root
		// object.
		_transform.parent = this.GetRightHandTransform();
	}

	public virtual Transform GetActiveTransform()
	{
		return this.bipedTransform;
	}

	public virtual Transform GetRightHandTransform()
	{
		return this.bipedTransform.Find("Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Spine3/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");
	}

	public virtual Transform GetFirstPersonCameraTransform()
	{
		return null;
	}

	public virtual void SetLookPosition(Vector3 _pos)
	{
	}

	protected Animator anim;

	protected Transform modelTransform;

	protected Transform bipedTransform;

	protected string modelName;

	protected bool bMale;

	protected bool bFPV;

	protected EntityAlive entityLiving;

	protected float idleTime;

	protected int deathState;

	protected AnimatorStateInfo currentBaseState;

	protected float timeAttackAnimationPlaying;

	protected float timeUseAnimationPlaying;

	private bool isRagdoll;
}
