/*
 * Drives legacy Animation clips on a biped model found under a "Graphics" child, as an
 * IAvatarController whose other members mostly do nothing or return null or false. Awake caches
 * the owning EntityAlive and the model, speeds up the hit clips and starts Idle. Each Update
 * counts down the attack timer and switches once to Death01 when the entity dies. Otherwise Update
 * picks Run, Walk or Idle from the entity's horizontal movement since its last tick, scaled into
 * clip speed. While an attack, death, hit or jump clip is enabled, Update leaves these movement
 * clips alone.
 */
using UnityEngine;

internal class GameObjectBipedAnimationNew : MonoBehaviour, IAvatarController
{
  private EntityAlive entity;
  private bool isVisible;
  private bool isDead;
  private bool alwaysWalk;
  private UnityEngine.Transform modelTransform;
  private UnityEngine.Transform graphicsTransform;
  private float lastSpeedX;
  private float lastSpeedZ;
  private float lastSpeed;
  private float moveAnimTimer;
  protected float timeAttackAnimationPlaying;

  protected void Awake()
  {
    this.entity = this.transform.gameObject.GetComponent<EntityAlive>();
    this.graphicsTransform = this.transform.Find("Graphics");
    // Awake needs a Graphics child holding a Model child with at least one child; if any is
    // missing, these lookups throw.
    this.modelTransform = this.graphicsTransform.Find("Model").GetChild(0);
    // The HitFront and HitBack clips are optional and play at 1.8x when present; Idle has no null
    // check and must exist.
    if ((TrackedReference) this.modelTransform.animation["HitFront"] != (TrackedReference) null)
      this.modelTransform.animation["HitFront"].speed = 1.8f;
    if ((TrackedReference) this.modelTransform.animation["HitBack"] != (TrackedReference) null)
      this.modelTransform.animation["HitBack"].speed = 1.8f;
    this.modelTransform.animation.Play("Idle");
    this.modelTransform.animation["Idle"].speed = 0.3f;
  }

  public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
  {
  }

  public void SetAlwaysWalk(bool _b)
  {
    this.alwaysWalk = _b;
  }

  public Texture2D SetSkinTexture(Texture2D _newTexture, bool _bMakeACopy)
  {
    return (Texture2D) null;
  }

  public Texture2D GetTexture()
  {
    return (Texture2D) null;
  }

  public void SetInRightHand(UnityEngine.Transform _transform)
  {
  }

  public void SetAnimationClimbing(bool _b)
  {
  }

  public bool IsAnimationAttackPlaying()
  {
    // The attack counts as playing for 0.3 seconds after StartAnimationAttack, while Update counts
    // the timer down, whether or not the Attack clip actually played.
    return (double) this.timeAttackAnimationPlaying > 0.0;
  }

  public void StartAnimationAttack()
  {
    if (!this.isDead && (TrackedReference) this.modelTransform.animation["Attack"] != (TrackedReference) null)
      this.modelTransform.animation.Play("Attack");
    this.timeAttackAnimationPlaying = 0.3f;
  }

  public bool IsAnimationSpecialAttackPlaying()
  {
    return false;
  }

  public void StartAnimationSpecialAttack()
  {
  }

  public virtual bool IsAnimationSpecialAttack2Playing()
  {
    return false;
  }

  public virtual void StartAnimationSpecialAttack2()
  {
  }

  public bool IsAnimationRagingPlaying()
  {
    return false;
  }

  public void StartAnimationRaging()
  {
  }

  public UnityEngine.Transform GetFirstPersonCameraTransform()
  {
    return (UnityEngine.Transform) null;
  }

  public UnityEngine.Transform GetRightHandTransform()
  {
    return (UnityEngine.Transform) null;
  }

  public UnityEngine.Transform GetActiveTransform()
  {
    return (UnityEngine.Transform) null;
  }

  public bool IsAnimationUsePlaying()
  {
    return false;
  }

  public void StartAnimationUse()
  {
  }

  public void SetLookPosition(Vector3 _pos)
  {
  }

  public void SetRagdollEnabled(bool _b)
  {
  }

  public void StartAnimationFiring()
  {
  }

  public void StartAnimationReloading()
  {
  }

  public void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random)
  {
  }

  public bool IsAnimationHitRunning()
  {
    return false;
  }

  public void StartAnimationJumping()
  {
    // Jump is skipped for a dead entity or a model without a Jump clip.
    if (this.isDead || !((TrackedReference) this.modelTransform.animation["Jump"] != (TrackedReference) null))
      return;
    this.modelTransform.animation.Play("Jump");
  }

  public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
  {
  }

  public void SetAlive()
  {
  }

  public void SetVisible(bool _b)
  {
    // The check compares both the cached flag and the real active state, so it resyncs if the
    // Graphics object was toggled elsewhere. isVisible starts false, so Update does nothing until
    // SetVisible(true).
    if (_b == this.isVisible && _b == this.graphicsTransform.gameObject.activeSelf)
      return;
    this.isVisible = _b;
    this.graphicsTransform.gameObject.SetActive(_b);
  }

  public void SetWalkingSpeed(float _f)
  {
  }

  public void SetHeadAngles(float _nick, float _yaw)
  {
  }

  public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
  {
  }

  public void SetAiming(bool _bEnable)
  {
  }

  public void SetCrouching(bool _bEnable)
  {
  }

  public void SetFPV(bool _fpv)
  {
  }

  protected void Update()
  {
    // The timer may end slightly below zero; it is only ever tested against > 0.
    if ((double) this.timeAttackAnimationPlaying > 0.0)
      this.timeAttackAnimationPlaying -= Time.deltaTime;
    // Update needs Attack, Death01, Walk and Jump clips; Run and Idle are used below without this
    // check.
    if (!this.isVisible || (TrackedReference) this.modelTransform.animation["Attack"] == (TrackedReference) null || ((TrackedReference) this.modelTransform.animation["Death01"] == (TrackedReference) null || (TrackedReference) this.modelTransform.animation["Walk"] == (TrackedReference) null) || (TrackedReference) this.modelTransform.animation["Jump"] == (TrackedReference) null)
      return;
    // The death switch happens once: nothing in this class clears isDead, so after this the
    // movement branch is skipped.
    if ((UnityEngine.Object) this.entity != (UnityEngine.Object) null && this.entity.IsDead() && !this.isDead)
    {
      this.isDead = true;
      this.modelTransform.animation.Stop();
      this.modelTransform.animation.Play("Death01");
    }
    // Movement clips take over only once no one-shot clip is enabled, so attacks, hits and jumps
    // can finish before Walk, Run or Idle replaces them.
    if (!this.isDead && !this.modelTransform.animation["Attack"].enabled && (!this.modelTransform.animation["Death01"].enabled && (this.modelTransform.animation["HitFront"] == null || !this.modelTransform.animation["HitFront"].enabled)) && ((this.modelTransform.animation["HitBack"] == null || !this.modelTransform.animation["HitBack"].enabled) && !this.modelTransform.animation["Jump"].enabled))
    {
      float f1 = 0.0f;
      float f2 = 0.0f;
      // num defaults to the stored speed, which is used when the speed is not recomputed this
      // frame.
      float num = this.lastSpeed;
      if ((UnityEngine.Object) this.entity != (UnityEngine.Object) null)
      {
        // Per-axis speed is the distance since the last tick times 6, e.g. a 0.1 move on x gives
        // f1 = 0.6.
        f1 = Mathf.Abs(this.entity.position.x - this.entity.lastTickPos[0].x) * 6f;
        f2 = Mathf.Abs(this.entity.position.z - this.entity.lastTickPos[0].z) * 6f;
      }
      if ((UnityEngine.Object) this.entity != (UnityEngine.Object) null)
      {
        // For local entities the speed is recomputed only when an axis differs from its stored
        // value by more than 0.01; smaller changes keep the previous speed.
        if (!this.entity.isEntityRemote)
        {
          if ((double) Mathf.Abs(f1 - this.lastSpeedX) > 0.00999999977648258 || (double) Mathf.Abs(f2 - this.lastSpeedZ) > 0.00999999977648258)
          {
            num = Mathf.Sqrt(f1 * f1 + f2 * f2);
            this.lastSpeedX = f1;
            this.lastSpeedZ = f2;
            this.lastSpeed = num;
          }
        }
        else if ((double) f1 > (double) this.lastSpeedX || (double) f2 > (double) this.lastSpeedZ)
        {
          // For remote entities a new speed is taken only when either axis exceeds its stored
          // value.
          num = Mathf.Sqrt(f1 * f1 + f2 * f2);
          this.lastSpeedX = f1;
          this.lastSpeedZ = f2;
          this.lastSpeed = num;
        }
        else
        {
          // Otherwise the stored speeds decay by 10% per frame (1.0, 0.9, 0.81...), so movement
          // fades out over frames; num still holds this frame's value before decay.
          this.lastSpeedX *= 0.9f;
          this.lastSpeedZ *= 0.9f;
          this.lastSpeed *= 0.9f;
        }
      }
      // Flying entities fall to Idle; any other entity moves when alwaysWalk is set or the speed
      // is above 0.05.
      if ((!((UnityEngine.Object) this.entity != (UnityEngine.Object) null) || !this.entity.isFlying) && (this.alwaysWalk || (double) num > 0.0500000007450581))
      {
        if ((UnityEngine.Object) this.entity != (UnityEngine.Object) null)
        {
          // Running or approaching an enemy plays Run at speed num * 1.6, otherwise Walk at num *
          // 3; for num = 0.6 that gives 0.96 or 1.8.
          if (this.entity.MovementRunning || this.entity.ApproachingEnemy)
          {
            if (!this.modelTransform.animation["Run"].enabled)
              this.modelTransform.animation.Play("Run");
            this.modelTransform.animation["Run"].speed = num * 1.6f;
          }
          else
          {
            if (!this.modelTransform.animation["Walk"].enabled)
              this.modelTransform.animation.Play("Walk");
            this.modelTransform.animation["Walk"].speed = num * 3f;
          }
          if ((double) this.moveAnimTimer <= 0.0)
            this.moveAnimTimer = 0.3f;
        }
      }
      else
      {
        // Idle is started only when it is not already enabled, so it is not restarted every frame.
        if (this.modelTransform.animation["Idle"].enabled)
          return;
        this.modelTransform.animation.Play("Idle");
      }
    }
  }
}
