/*
 * Drives a zombie avatar's Animator from game-side calls. assignStates caches hashed state names
 * for attack, jump, hit and death. updateLayerStateInfo snapshots layers 0, 1 and 3 so LateUpdate
 * can match their nameHash against those sets. The Start methods raise Animator parameters
 * (ZombieAttack, SpecialAttack, SpecialAttack2, Rage), and LateUpdate lowers each one when its
 * state is reached or its tick counter runs out. Update counts down the float timers that the
 * Is...Playing queries read, and sets the climbing parameters. Look-at weight eases toward the
 * target that SetLookPosition sets and drops to zero while a hit is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AvatarZombieController : AvatarBipedController
{
    protected override void assignStates()
    {
        // Each attack is listed under both the OverrideLayer and FullBodyOverlays paths because
        // LateUpdate checks the current state of both layers, and a match on either one clears
        // ZombieAttack.
        attackStates = new HashSet<int>
        {
            Animator.StringToHash("OverrideLayer.ZombieAttack01"),
            Animator.StringToHash("OverrideLayer.ZombieAttack02"),
            Animator.StringToHash("OverrideLayer.spiderzombieAttack01"),
            Animator.StringToHash("OverrideLayer.spiderzombieAttack02"),
            Animator.StringToHash("FullBodyOverlays.ZombieAttack01"),
            Animator.StringToHash("FullBodyOverlays.ZombieAttack02"),
            Animator.StringToHash("FullBodyOverlays.spiderzombieAttack01"),
            Animator.StringToHash("FullBodyOverlays.spiderzombieAttack02"),
            Animator.StringToHash("OverrideLayer.ZombieCrawlAttack01"),
            Animator.StringToHash("OverrideLayer.ZombieCrawlAttack02")
        };
        // Compared only against the override layer (layer 1) in LateUpdate.
        jumpState = Animator.StringToHash("OverrideLayer.ZombieJump");
        // IsAnimationHitRunning tests layers 1 and 3 against this set, so a hit or pain state on
        // either layer counts as a running hit.
        hitStates = new HashSet<int>
        {
            Animator.StringToHash("HitDirection.ZombieHitBack"),
            Animator.StringToHash("HitDirection.ZombieHitFront"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHard"),
            Animator.StringToHash("HitDirection.ZombieHitFrontLeft"),
            Animator.StringToHash("HitDirection.ZombieHitFrontRight"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHead"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHead"),
            Animator.StringToHash("HitDirection.ZombieHitLeft"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHard"),
            Animator.StringToHash("HitDirection.ZombieHitRightHead"),
            Animator.StringToHash("HitDirection.ZombieHitRight"),
            Animator.StringToHash("HitDirection.ZombieHitRightHard"),
            Animator.StringToHash("HitDirection.ZombieHitCrawlForward"),
            Animator.StringToHash("HitDirection.ZombieHitCrawlLeft"),
            Animator.StringToHash("HitDirection.ZombieHitCrawlRight"),
            Animator.StringToHash("HitDirection.ZombieHitBack02"),
            Animator.StringToHash("HitDirection.ZombieHitFront02"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHard02"),
            Animator.StringToHash("HitDirection.ZombieHitFrontLeft02"),
            Animator.StringToHash("HitDirection.ZombieHitFrontRight02"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHead02"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHead02"),
            Animator.StringToHash("HitDirection.ZombieHitLeft02"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHard02"),
            Animator.StringToHash("HitDirection.ZombieHitRightHead02"),
            Animator.StringToHash("HitDirection.ZombieHitRight02"),
            Animator.StringToHash("HitDirection.ZombieHitRightHard02"),
            Animator.StringToHash("HitDirection.ZombieHitBack03"),
            Animator.StringToHash("HitDirection.ZombieHitFront03"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHard03"),
            Animator.StringToHash("HitDirection.ZombieHitFrontLeft03"),
            Animator.StringToHash("HitDirection.ZombieHitFrontRight03"),
            Animator.StringToHash("HitDirection.ZombieHitFrontHead03"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHead03"),
            Animator.StringToHash("HitDirection.ZombieHitLeft03"),
            Animator.StringToHash("HitDirection.ZombieHitLeftHard03"),
            Animator.StringToHash("HitDirection.ZombieHitRightHead03"),
            Animator.StringToHash("HitDirection.ZombieHitRight03"),
            Animator.StringToHash("HitDirection.ZombieHitRightHard03"),
            Animator.StringToHash("HitDirection.FatZombieHitBack"),
            Animator.StringToHash("HitDirection.FatZombieHitFront"),
            Animator.StringToHash("HitDirection.FatZombieHitFrontHard"),
            Animator.StringToHash("HitDirection.FatZombieHitFrontLeft"),
            Animator.StringToHash("HitDirection.FatZombieHitFrontRight"),
            Animator.StringToHash("HitDirection.FatZombieHitFrontHead"),
            Animator.StringToHash("HitDirection.FatZombieHitLeftHead"),
            Animator.StringToHash("HitDirection.FatZombieHitLeft"),
            Animator.StringToHash("HitDirection.FatZombieHitLeftHard"),
            Animator.StringToHash("HitDirection.FatZombieHitRightHead"),
            Animator.StringToHash("HitDirection.FatZombieHitRight"),
            Animator.StringToHash("HitDirection.FatZombieHitRightHard"),
            Animator.StringToHash("HitDirection.SnowZombieHitBack"),
            Animator.StringToHash("HitDirection.SnowZombieHitFront"),
            Animator.StringToHash("HitDirection.SnowZombieHitFrontHard"),
            Animator.StringToHash("HitDirection.SnowZombieHitFrontLeft"),
            Animator.StringToHash("HitDirection.SnowZombieHitFrontRight"),
            Animator.StringToHash("HitDirection.SnowZombieHitFrontHead"),
            Animator.StringToHash("HitDirection.SnowZombieHitLeftHead"),
            Animator.StringToHash("HitDirection.SnowZombieHitLeft"),
            Animator.StringToHash("HitDirection.SnowZombieHitLeftHard"),
            Animator.StringToHash("HitDirection.SnowZombieHitRightHead"),
            Animator.StringToHash("HitDirection.SnowZombieHitRight"),
            Animator.StringToHash("HitDirection.SnowZombieHitRightHard"),
            Animator.StringToHash("HitDirection.SpiderZombieHitBack"),
            Animator.StringToHash("HitDirection.SpiderZombieHitFront"),
            Animator.StringToHash("HitDirection.SpiderZombieHitFrontHard"),
            Animator.StringToHash("HitDirection.SpiderZombieHitFrontLeft"),
            Animator.StringToHash("HitDirection.SpiderZombieHitFrontRight"),
            Animator.StringToHash("HitDirection.SpiderZombieHitFrontHead"),
            Animator.StringToHash("HitDirection.SpiderZombieHitLeftHead"),
            Animator.StringToHash("HitDirection.SpiderZombieHitLeft"),
            Animator.StringToHash("HitDirection.SpiderZombieHitLeftHard"),
            Animator.StringToHash("HitDirection.SpiderZombieHitRightHead"),
            Animator.StringToHash("HitDirection.SpiderZombieHitRight"),
            Animator.StringToHash("HitDirection.SpiderZombieHitRightHard"),
            Animator.StringToHash("HitDirection.PainIdlingChestA"),
            Animator.StringToHash("HitDirection.PainIdlingChestB"),
            Animator.StringToHash("HitDirection.PainIdlingHeadA"),
            Animator.StringToHash("HitDirection.PainIdlingHeadB"),
            Animator.StringToHash("HitDirection.PainIdlingLeftArm"),
            Animator.StringToHash("HitDirection.PainIdlingRightArm"),
            Animator.StringToHash("HitDirection.PainIdlingLeftLeg"),
            Animator.StringToHash("HitDirection.PainIdlingRightLeg"),
            Animator.StringToHash("HitDirection.PainWalkingChestA"),
            Animator.StringToHash("HitDirection.PainWalkingChestB"),
            Animator.StringToHash("HitDirection.PainWalkingHeadA"),
            Animator.StringToHash("HitDirection.PainWalkingHeadB"),
            Animator.StringToHash("HitDirection.PainWalkingLeftArmA"),
            Animator.StringToHash("HitDirection.PainWalkingLeftArmB"),
            Animator.StringToHash("HitDirection.PainWalkingRightArmA"),
            Animator.StringToHash("HitDirection.PainWalkingRightArmB"),
            Animator.StringToHash("HitDirection.PainWalkingLeftLeg"),
            Animator.StringToHash("HitDirection.PainWalkingRightLeg"),
            Animator.StringToHash("HitDirection.PainRunningChestA"),
            Animator.StringToHash("HitDirection.PainRunningChestB"),
            Animator.StringToHash("HitDirection.PainRunningHeadA"),
            Animator.StringToHash("HitDirection.PainRunningHeadB"),
            Animator.StringToHash("HitDirection.PainRunningLeftArmA"),
            Animator.StringToHash("HitDirection.PainRunningLeftArmB"),
            Animator.StringToHash("HitDirection.PainRunningRightArmA"),
            Animator.StringToHash("HitDirection.PainRunningRightArmB"),
            Animator.StringToHash("HitDirection.PainRunningLeftLeg"),
            Animator.StringToHash("HitDirection.PainRunningRightLeg")
        };
        // Subclasses replace this after calling the base, so the attack and hit sets stay shared.
        deathState = Animator.StringToHash("Base Layer.FatZombieCopDeath");
    }

    /// <summary>
    /// Layers 1 and 3 are the ones updateLayerStateInfo reads; layer 2 is weighted out and not read
    /// here.
    /// </summary>
    protected override void setLayerWeights()
    {
        anim.SetLayerWeight(1, 1f);
        anim.SetLayerWeight(2, 0f);
        anim.SetLayerWeight(3, 1f);
    }

    protected override void updateLayerStateInfo()
    {
        // Refreshes the snapshots that LateUpdate and IsAnimationHitRunning compare against; stale
        // snapshots would delay clearing the parameters.
        currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        currentOverrideLayer = anim.GetCurrentAnimatorStateInfo(1);
        currentFullBodyOverlayLayer = anim.GetCurrentAnimatorStateInfo(3);
    }

    /// <summary>
    /// The base runs first; nothing after the activity check runs for an inactive biped, so
    /// parameters stay as they were until it is active again.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        // ZombieAttack is cleared only after the base layer settles and an attack state is current
        // on either layer. Before that point it stays set, so the Animator can still take the
        // transition.
        if (!anim.IsInTransition(0))
        {
            if (anim.GetInteger("ZombieAttack") != 0)
            {
                if (attackStates.Contains(currentOverrideLayer.nameHash) || attackStates.Contains(currentFullBodyOverlayLayer.nameHash))
                {
                    anim.SetInteger("ZombieAttack", 0);
                }
            }
        }
        // Jump is lowered once the override layer has entered the jump state, so the request is
        // consumed after one entry.
        if (currentOverrideLayer.nameHash == jumpState && !anim.IsInTransition(0))
        {
            anim.SetBool("Jump", false);
        }
        // Clearing waits until a hit state is actually running. Until then isHitStarted stays true
        // from StartAnimationHit and keeps the look weight at zero.
        if (!anim.IsInTransition(0) && anim.GetInteger("HitBodyPart") != 0 && IsAnimationHitRunning())
        {
            anim.SetInteger("HitBodyPart", 0);
            isHitStarted = false;
        }
        // Lerp uses deltaTime as its fraction, so each frame closes that share of the gap. At 60
        // fps this is about 1.7% a frame, and rising from 0 toward 1 reaches about 0.63 after one
        // second (1 − 0.983^60).
        lookWeight = Mathf.Lerp(lookWeight, lookWeightTarget, Time.deltaTime);
        // This overrides the eased value, so after a hit or a disallowed frame the weight starts
        // rising again from 0.
        if (isHitStarted || !isAllowLookPosition())
        {
            lookWeight = 0f;
        }
        // Body weight is 0 and head weight is 1, so only the head turns toward the look position.
        anim.SetLookAtWeight(lookWeight, 0f, 1f);
        // The StartAnimation methods set the counter to 3, and each LateUpdate lowers it by one:
        // 3→2, 2→1, 1→0. On the third LateUpdate the flag is cleared.
        if (anim.GetBool("SpecialAttack"))
        {
            specialAttackTicks--;
            if (specialAttackTicks <= 0)
            {
                anim.SetBool("SpecialAttack", false);
            }
        }
        if (anim.GetBool("SpecialAttack2"))
        {
            specialAttack2Ticks--;
            if (specialAttack2Ticks <= 0)
            {
                anim.SetBool("SpecialAttack2", false);
            }
        }
        if (anim.GetBool("Rage"))
        {
            ragingTicks--;
            if (ragingTicks <= 0)
            {
                anim.SetBool("Rage", false);
            }
        }
    }

    /// <summary>
    /// The flag is set after the base call and is only cleared in LateUpdate once a hit state is
    /// seen running.
    /// </summary>
    public override void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random)
    {
        base.StartAnimationHit(_bodyPart, _dir, _hitDamage, _movementState, random);
        isHitStarted = true;
    }

    /// <summary>
    /// Subclasses can override this to force the look weight to zero every LateUpdate.
    /// </summary>
    protected virtual bool isAllowLookPosition()
    {
        return true;
    }

    /// <summary>
    /// True if either layer 1 or layer 3 is currently in any state from hitStates.
    /// </summary>
    public override bool IsAnimationHitRunning()
    {
        return hitStates.Contains(currentOverrideLayer.nameHash) || hitStates.Contains(currentFullBodyOverlayLayer.nameHash);
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, so ZombieAttack becomes 1 or
    /// 2. The parameter is left alone when the biped is inactive.
    /// </summary>
    public override void StartAnimationAttack()
    {
        base.StartAnimationAttack();
        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        anim.SetInteger("ZombieAttack", UnityEngine.Random.Range(1, 3));
    }

    /// <summary>
    /// A position with sqrMagnitude ≤ 0.001 (within about 0.032 units of the origin) counts as no
    /// target. In that case the target weight becomes 0 and LateUpdate eases the head back.
    /// </summary>
    public override void SetLookPosition(Vector3 _pos)
    {
        if (_pos.sqrMagnitude > 0.001f)
        {
            anim.SetLookAtPosition(_pos);
            lookWeightTarget = 1f;
            return;
        }
        lookWeightTarget = 0f;
    }

    /// <summary>
    /// This reads the 0.3 s timer that Update counts down, not the Animator flag, which is cleared
    /// after 3 LateUpdate ticks.
    /// </summary>
    public override bool IsAnimationSpecialAttackPlaying()
    {
        return timeSpecialAttackPlaying > 0f;
    }

    /// <summary>
    /// The flag is held for 3 LateUpdate ticks, and IsAnimationSpecialAttackPlaying reports true
    /// for 0.3 s of Update time. idleTime is reset first.
    /// </summary>
    public override void StartAnimationSpecialAttack()
    {
        idleTime = 0f;
        specialAttackTicks = 3;
        anim.SetBool("SpecialAttack", true);
        timeSpecialAttackPlaying = 0.3f;
    }

    /// <summary>
    /// Same timer scheme as IsAnimationSpecialAttackPlaying, using the second special-attack timer.
    /// </summary>
    public override bool IsAnimationSpecialAttack2Playing()
    {
        return timeSpecialAttack2Playing > 0f;
    }

    /// <summary>
    /// Same tick and timer pattern as StartAnimationSpecialAttack, applied to SpecialAttack2.
    /// </summary>
    public override void StartAnimationSpecialAttack2()
    {
        idleTime = 0f;
        specialAttack2Ticks = 3;
        anim.SetBool("SpecialAttack2", true);
        timeSpecialAttack2Playing = 0.3f;
    }

    public override bool IsAnimationRagingPlaying()
    {
        return timeRagePlaying > 0f;
    }

    /// <summary>
    /// Same tick and timer pattern, applied to Rage.
    /// </summary>
    public override void StartAnimationRaging()
    {
        idleTime = 0f;
        ragingTicks = 3;
        anim.SetBool("Rage", true);
        timeRagePlaying = 0.3f;
    }

    /// <summary>
    /// The timers count down before the activity check, so they still expire while the biped is
    /// inactive. A timer can end slightly below zero, which the &gt; 0 checks treat as expired.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if (timeAttackAnimationPlaying > 0f)
        {
            timeAttackAnimationPlaying -= Time.deltaTime;
        }
        if (timeUseAnimationPlaying > 0f)
        {
            timeUseAnimationPlaying -= Time.deltaTime;
        }
        if (timeSpecialAttackPlaying > 0f)
        {
            timeSpecialAttackPlaying -= Time.deltaTime;
        }
        if (timeSpecialAttack2Playing > 0f)
        {
            timeSpecialAttack2Playing -= Time.deltaTime;
        }
        if (timeRagePlaying > 0f)
        {
            timeRagePlaying -= Time.deltaTime;
        }

        if (!bipedTransform.gameObject.activeInHierarchy)
        {
            return;
        }
        // While the entity is on a ladder or climbing, the entity's vertical speed is forwarded to
        // the Animator. Otherwise VerticalSpeed is forced to 0.
        if (entityLiving.IsOnLadder() || entityLiving.Climbing)
        {
            anim.SetBool("IsClimbing", true);
            anim.SetFloat("VerticalSpeed", entityLiving.VerticalSpeed);
            return;
        }
        anim.SetBool("IsClimbing", false);
        anim.SetFloat("VerticalSpeed", 0f);
    }

    /// <summary>
    /// Filled by assignStates; a hit clears the ZombieAttack parameter in LateUpdate.
    /// </summary>
    private HashSet<int> attackStates;

    private HashSet<int> hitStates;

    private int jumpState;

    /// <summary>
    /// Layer 1 snapshot taken by updateLayerStateInfo and read by the attack, jump and hit checks.
    /// </summary>
    protected AnimatorStateInfo currentOverrideLayer;

    /// <summary>
    /// Layer 3 snapshot, read alongside the layer 1 snapshot for the attack and hit checks.
    /// </summary>
    protected AnimatorStateInfo currentFullBodyOverlayLayer;

    /// <summary>
    /// Current eased look weight, passed to SetLookAtWeight each LateUpdate.
    /// </summary>
    private float lookWeight;

    /// <summary>
    /// Either 0 or 1, set only by SetLookPosition.
    /// </summary>
    private float lookWeightTarget;

    /// <summary>
    /// Set by StartAnimationHit and cleared in LateUpdate once a hit state is running; while it is
    /// set, the look weight is zero.
    /// </summary>
    private bool isHitStarted;
    
    /// <summary>
    /// Seconds remaining, lowered by Update and read by IsAnimationSpecialAttackPlaying.
    /// </summary>
    protected float timeSpecialAttackPlaying;

    protected float timeSpecialAttack2Playing;

    protected float timeRagePlaying;

    /// <summary>
    /// LateUpdate calls remaining before the SpecialAttack flag is lowered.
    /// </summary>
    protected int specialAttackTicks;

    protected int specialAttack2Ticks;

    protected int ragingTicks;
}
