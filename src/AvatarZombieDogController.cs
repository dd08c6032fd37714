/*
 * Adapts the zombie controller for a dog model. It keeps the zombie attack and hit sets but swaps
 * the death state, binds the Animator directly on the named child model, and turns hit, firing,
 * look and spine handling into no-ops or idle-timer resets.
 */
using UnityEngine;

public class AvatarZombieDogController : AvatarZombieController
{
    protected override void assignStates()
    {
        base.assignStates();
        // Overwrites only the death hash after the base fills the shared sets.
        deathState = Animator.StringToHash("Base Layer.DogDeath01");
    }

    /// <summary>
    /// Only sets the fields and WalkType; there is no separate first-person handling.
    /// </summary>
    public override void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
    {
        bipedTransform = modelTransform.Find(_modelName);
        modelName = _modelName;
        bMale = _bMale;
        bFPV = _bFPV;
        anim = bipedTransform.GetComponent<Animator>();
        anim.SetInteger("WalkType", entityLiving.GetWalkType());
    }

    protected override void updateSpineRotation()
    {
    }

    /// <summary>
    /// The base is not called, so isHitStarted is never set and no hit parameters are raised.
    /// </summary>
    public override void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, int _movementState, float random)
    {
        idleTime = 0f;
    }

    public override void StartAnimationFiring()
    {
        idleTime = 0f;
    }

    /// <summary>
    /// Left empty, so lookWeightTarget stays 0 and the dog never turns its head toward a position.
    /// </summary>
    public override void SetLookPosition(Vector3 _pos)
    {
    }
}
