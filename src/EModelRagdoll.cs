/*
 * Base for ragdoll-capable entity models. It owns the bodyParts name-to-bone map that subclasses
 * fill in assignBodyParts, and a RagdollEntity that puts colliders on those bones. Init and
 * SwitchModelAndView refill bodyParts before the ragdoll is set up again, because
 * RagdollEntity.Init reads its bones from that map. FixedUpdate steps the ragdoll each physics
 * tick. On death the body goes ragdoll, and a coroutine turns it off after 2.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class EModelRagdoll : EModelBase
{
	protected RagdollEntity ragdoll;
	protected bool bHasRagdoll;
   
    public DictionarySave<string, Transform> bodyParts = new DictionarySave<string, Transform>();

    public EModelRagdoll()
    {
    }

    public override void Init(World _world, EntityClass _ec)
    {
        base.Init(_world, _ec);
        if (avatarController != null)
		  avatarController.SwitchModelAndView(modelTransform.GetChild(0).name, false, true);

        assignBodyParts();
        // Copied before hasRagdoll is read just below, so the base check sees the entity class
        // setting.
        bHasRagdoll = _ec.bHasRagdoll;
        if (hasRagdoll())
        {
            ragdoll = new RagdollEntity();
            ragdoll.Init(this, ec.bArmsLegsColliders);
        }
    }

	protected override void updateModelOffset()
	{
		//if the ragdoll is enabled dont updateModelOffset
		if (!isRagdollActive())
			base.updateModelOffset();
	}
	
    protected virtual void assignBodyParts()
    {
    }

    public override void SwitchModelAndView(bool _bFPV, bool _bMale)
    {
        base.SwitchModelAndView(_bFPV, _bMale);
        assignBodyParts();
        if (hasRagdoll())
            ragdoll.Init(this, ec.bArmsLegsColliders);
    }

    protected virtual bool hasRagdoll()
    {
        return bHasRagdoll;
    }

    protected virtual bool isRagdollActive()
    {
        return bHasRagdoll;
    }

    public override Transform GetHitTransform(DamageSource _damageSource)
    {
        // The damage source description is used as the bodyParts key, for example Bip001 Head.
        return bodyParts[_damageSource.GetDescription()];
    }

    //ragdoll fixstep
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        
        if (ragdoll != null)
            ragdoll.UpdateRagdoll();
    }

    //zombie died
    public override void OnDeath(DamageResponse _dmResponse, ChunkCluster _cc)
    {
        base.OnDeath(_dmResponse, _cc);
        
        // Both checks must pass; subclasses can allow a ragdoll but report it inactive and so skip
        // this step.
        if (hasRagdoll() && isRagdollActive())
        {
            ragdoll.EnableRagdoll(false, _dmResponse.Source);  //This is for ragdoll on deaths
            // Passes a blend time of zero, so DisableRagdoll starts no lerp and UpdateRagdoll does
            // not re-enable the Animator.
            StartCoroutine(disableRagdollAfterXSec(false, 2.5f, 0));  //0 is for recover animation time
        }
    }

    //disables ragdoll after '_timeInSec' Seconds
    private System.Collections.IEnumerator disableRagdollAfterXSec(bool _bOnlyUpperBody, float _timeInSec, float _lerpBackToAnimationsTime)
    {
        yield return new WaitForSeconds(_timeInSec); //How long the body should remain ragdolled
        ragdoll.DisableRagdoll(_lerpBackToAnimationsTime);
    }
}
