/*
 * Turns an entity model's bones into a physics ragdoll and blends them back to animation. Init
 * fills a table of collider shapes keyed by bodyParts names, attaches them and starts in animated
 * mode. EnableRagdoll turns off the Animator and makes the chosen bones physical. It also records
 * each bone's pose and picks the bone to push whose hitTag matches the tag of the bone that was
 * hit. UpdateRagdoll runs each physics step. It applies that push once and, while a blend time set
 * by DisableRagdoll remains, lerps the bones toward the recorded poses, then hands control back to
 * the Animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollEntity
{
    /// <summary>
    /// Seconds left to blend back toward the saved poses; UpdateRagdoll counts it down and only
    /// acts while it is above zero.
    /// </summary>
    private float timeToLerpFromRagdollToAnimations;
    //describes the part of the body, that is to push away
    private Transform bodyTransWhereHitWasApplied;
    /// <summary>
    /// EnableRagdoll only records the hit; the push happens on the next UpdateRagdoll.
    /// </summary>
    private Vector3 hitForceDirection = Vector3.zero;
    private Vector3 hitForcePosition = Vector3.zero;

    protected Transform[] upperBodyRagdollTransform;
    protected Transform[] lowerBodyRagdollTransforms;

    private EModelRagdoll model;

    /// <summary>
    /// Local pose of each bone, captured when the ragdoll starts, that the blend moves back toward.
    /// </summary>
    private Dictionary<string, BonePose> lerpBodyPos = new Dictionary<string, BonePose>();
    /// <summary>
    /// Every loop here walks these keys, so a bone is changed only if it has an entry in this
    /// table.
    /// </summary>
    private Dictionary<string, RagdollBodyCollider> ragdollBodyColliders = new Dictionary<string, RagdollBodyCollider>();


    public void Init(EModelRagdoll _ea, bool _bUseArmsLegsColliders)
    {
        model = _ea;
        // The biped box is ragdoll-only: its collider is switched off whenever the ragdoll is
        // disabled.
        ragdollBodyColliders["biped"] = new RagdollBodyCollider(
            new Vector3(0.1f, 1.0f, 0.03f),
            new Vector3(0.3500f, 0.100f, 0.2500f),
            "E_BP_Body",
            string.Empty,
            false,
            true,
            false);

        // The pelvis capsule is the reverse: it collides while animated, but stays kinematic and
        // has its collider off during a ragdoll.
        ragdollBodyColliders["Bip001 Pelvis"] = new RagdollBodyCollider(
            0.0900f,
            0.3000f,
            new Vector3(-0.1f, 0.020f, 0.0f),
            0,
            "E_BP_Body",
            "E_BP_Body",
            false,
            false,
            true);

        // Limb colliders always join the ragdoll, but take part in normal collision only when
        // _bUseArmsLegsColliders is set.
        ragdollBodyColliders["Bip001 L Thigh"] = new RagdollBodyCollider(
            0.0400f,
            0.2000f,
            new Vector3(-0.1f, 0.0f, 0.0f),
            0,
            "E_BP_LLeg",
            "E_BP_LLeg",
            false,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 L Calf"] = new RagdollBodyCollider(
            0.0500f,
            0.1800f,
            new Vector3(-0.088f, 0.0f, 0.0f),
            0,
            "E_BP_LLeg",
            "E_BP_LLeg",
            false,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 R Thigh"] = new RagdollBodyCollider(
            0.0400f,
            0.2000f,
            new Vector3(-0.1f, 0.0f, 0.0f),
            0,
            "E_BP_RLeg",
            "E_BP_RLeg",
            false,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 R Calf"] = new RagdollBodyCollider(
            0.0500f,
            0.1800f,
            new Vector3(-0.088f, 0.0f, 0.0f),
            0,
            "E_BP_RLeg",
            "E_BP_RLeg",
            false,
            true,
            _bUseArmsLegsColliders);

        // The Spine1 box, head and arms are marked upper body, so only they go physical in
        // upper-body mode.
        ragdollBodyColliders["Bip001 Spine1"] = new RagdollBodyCollider(
            new Vector3(-0.0300f, 0.0150f, 0.0f),
            new Vector3(0.0800f, 0.0990f, 0.1300f),
            "E_BP_Body",
            "E_BP_Body",
            true,
            true,
            false);

        // The head sphere is on in both states, ragdoll and collision.
        ragdollBodyColliders["Bip001 Head"] = new RagdollBodyCollider(
            0.055f,
            new Vector3(-0.05f, 0.005f, 0.0f),
            "E_BP_Head",
            "E_BP_Head",
            true,
            true,
            true);

        ragdollBodyColliders["Bip001 R UpperArm"] = new RagdollBodyCollider(
            0.03200f,
            0.1160f,
            new Vector3(-0.0580f, 0.0f, 0.0f),
            0,
            "E_BP_RArm",
            "E_BP_RArm",
            true,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 R Forearm"] = new RagdollBodyCollider(
            0.025f,
            0.184f,
            new Vector3(-0.092f, 0.0f, 0.0f),
            0,
            "E_BP_RArm",
            "E_BP_RArm",
            true,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 L UpperArm"] = new RagdollBodyCollider(
            0.0320f,
            0.1160f,
            new Vector3(-0.0580f, 0.0f, 0.0f),
            0,
            "E_BP_LArm",
            "E_BP_LArm",
            true,
            true,
            _bUseArmsLegsColliders);

        ragdollBodyColliders["Bip001 L Forearm"] = new RagdollBodyCollider(
            0.025f,
            0.184f,
            new Vector3(-0.092f, 0.0f, 0.0f),
            0,
            "E_BP_LArm",
            "E_BP_LArm",
            true,
            true,
            _bUseArmsLegsColliders);


        //ARRAY of body parts
        upperBodyRagdollTransform = new Transform[] { model.bodyParts["Bip001 Spine1"], model.bodyParts["Bip001 Head"], model.bodyParts["Bip001 L UpperArm"], model.bodyParts["Bip001 R UpperArm"], model.bodyParts["Bip001 L Forearm"], model.bodyParts["Bip001 R Forearm"] };

        lowerBodyRagdollTransforms = new Transform[] { model.bodyParts["biped"], model.bodyParts["Bip001 L Thigh"], model.bodyParts["Bip001 R Thigh"], model.bodyParts["Bip001 L Calf"], model.bodyParts["Bip001 R Calf"] };

        //AttachCollider to bodyparts
        foreach (string key in ragdollBodyColliders.Keys)
        {
            // A missing bone is logged and skipped rather than ending the loop.
            Transform t = model.bodyParts[key];
            if (t == null)
                Log.Error("Body part " + key + " not found in " + model.transform);
            else
                ragdollBodyColliders[key].AttachCollider(t, model.transform);
        }

        // Starts animated: bones kinematic, colliders set by bUseForCollision, and no blend since
        // the time is zero.
        DisableRagdoll(0.0f);

    }

    public void UpdateRagdoll()
    {
        if (bodyTransWhereHitWasApplied != null)
        {
            // The impulse is 20 times the damage direction, so (0,0,1) pushes with (0,0,20), or
            // (0,0,30) after the 1.5 upper-body factor. Clearing the field keeps it from being
            // applied twice.
            bodyTransWhereHitWasApplied.rigidbody.AddForceAtPosition(hitForceDirection * 20.0f, hitForcePosition, ForceMode.Impulse);
            bodyTransWhereHitWasApplied = null;
        }

        if (timeToLerpFromRagdollToAnimations > 0f)
        {
            foreach (string key in lerpBodyPos.Keys)
            {
                Transform t = model.bodyParts[key];
                // Each step closes a fraction Time.deltaTime * 6 of the remaining gap; 0.02 s
                // closes 12%, so bones ease toward the pose and may not reach it exactly.
                t.localPosition = Vector3.Lerp(t.localPosition, lerpBodyPos[key].vec, Time.deltaTime * 6f);
                t.localRotation = Quaternion.Lerp(t.localRotation, lerpBodyPos[key].quat, Time.deltaTime * 6f);
            }

            timeToLerpFromRagdollToAnimations -= Time.deltaTime;

            //set ragdoll disabled once the animation is complet
            if (timeToLerpFromRagdollToAnimations <= 0)
            {
                // Runs on the step where the countdown reaches zero; with a blend time of zero
                // this branch never runs.
                model.avatarController.SetRagdollEnabled(false);
                model.bodyParts["biped"].gameObject.GetComponent<Animator>().enabled = true;
            }

        }
    }

    public void EnableRagdoll(bool _bOnlyUpperBody, DamageSource _damageSource)
    {
        GameUtils.SetActiveRecursive(model.bodyParts["biped"], true);
        model.avatarController.SetRagdollEnabled(true);
        // Cancels any blend still running so UpdateRagdoll does not pull bones toward old poses.
        timeToLerpFromRagdollToAnimations = 0.0f;
        // AlwaysAnimate keeps the Animator updating off screen once it is turned back on.
        model.bodyParts["biped"].gameObject.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
        model.bodyParts["biped"].gameObject.GetComponent<Animator>().enabled = false;
        string bodyPartHit = _damageSource!=null?_damageSource.GetDescription():null;
        // The tag of the bone that was hit, if any, later picks the bone to push by hitTag.
        string tag = (bodyPartHit != null && model.bodyParts[bodyPartHit] != null?model.bodyParts[bodyPartHit].tag:null);
        // Poses are recorded again on each call, so only bones present now are blended back.
        lerpBodyPos.Clear();

        foreach (string key in ragdollBodyColliders.Keys)
        {
            RagdollBodyCollider ragdollBodyCollider = ragdollBodyColliders[key];
            Transform bodyPart = model.bodyParts[key];
            if (bodyPart == null) continue;

            lerpBodyPos[key] = new BonePose(bodyPart.localRotation, bodyPart.localPosition);

            // Upper-body mode needs both flags, so a thigh (ragdoll yes, upper no) stays kinematic
            // there; full mode uses bUseForRagdoll alone.
            bool bEnableRagdoll = (_bOnlyUpperBody ? ragdollBodyCollider.bUseForRagdoll & ragdollBodyCollider.bUpperBody : ragdollBodyCollider.bUseForRagdoll) ? true : false;
            bodyPart.rigidbody.isKinematic = !bEnableRagdoll;
            bodyPart.rigidbody.useGravity = bEnableRagdoll;

            // The bool cast uses Unity's object check, so a bone without a collider is skipped.
            if ((bool)bodyPart.collider)
                bodyPart.collider.enabled = bEnableRagdoll;

            // If several bones share the hit tag, as the two right-arm bones do, the last one
            // enumerated is pushed.
            if (bEnableRagdoll && _damageSource!=null && tag!=null && ragdollBodyCollider.hitTag.Equals(tag))
            {
                bodyTransWhereHitWasApplied = bodyPart;
                // Upper-body hits push 1.5 times as hard.
                hitForceDirection = _bOnlyUpperBody ? 1.5f * _damageSource.GetDirection() : _damageSource.GetDirection();
                hitForcePosition = _damageSource.GetPosition();
            }
        }
    }

    public void DisableRagdoll(float _timeToLerpFromRagdollToAnimations)
    {
        foreach (string key in ragdollBodyColliders.Keys)
        {
            RagdollBodyCollider value = ragdollBodyColliders[key];
            Transform t = model.bodyParts[key];
            if (t == null)
                continue;

            // Every listed bone goes kinematic without gravity, so the Animator or the blend moves
            // them.
            t.rigidbody.isKinematic = true;
            t.rigidbody.useGravity = false;
            if ((bool)t.collider)
                t.collider.enabled = value.bUseForCollision;
        }

        // Set after the loop; a value above zero makes UpdateRagdoll blend back and then turn the
        // Animator on again.
        this.timeToLerpFromRagdollToAnimations = _timeToLerpFromRagdollToAnimations;
    }

    /// <summary>
    /// One bone's local rotation and position, saved for the blend back.
    /// </summary>
    private struct BonePose
    {
        public Quaternion quat;
        public Vector3 vec;

        public BonePose(Quaternion _quat, Vector3 _vec)
        {
            quat = _quat;
            vec = _vec;
        }
    }
}
