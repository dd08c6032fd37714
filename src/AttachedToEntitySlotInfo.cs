/*
 * Plain data holder with no logic: a slot index, entry parent and poses, exit poses, pitch and yaw
 * limits, and view and inventory flags.
 */
using UnityEngine;

public class AttachedToEntitySlotInfo
{
    public int slotIdx;
    public Transform enterParentTransform;
    public Vector3 enterPosition;
    public Vector3 enterRotation;
    public Vector3 exitPosition;
    public Vector3 exitRotation;
    public Vector2 pitchRestriction;
    public Vector2 yawRestriction;
    public bool bKeep3rdPersonModelVisible;
    public bool bAllow3rdPerson;
    public bool bReplaceLocalInventory;
}
