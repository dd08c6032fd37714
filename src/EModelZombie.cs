/*
 * Fills the ragdoll bodyParts map for zombie models with a Bip001 skeleton, under the same keys
 * RagdollEntity reads for its colliders. Without an avatar controller it returns at once and
 * leaves bodyParts unchanged.
 */
using UnityEngine;

public class EModelZombie : EModelRagdoll
{
    public EModelZombie()
    {
    }

    protected override void assignBodyParts()
    {
        if (avatarController == null)
            return;

        bodyParts["biped"] = avatarController.GetActiveTransform();
        // Each Find starts from a bone stored on an earlier line, so every parent bone must exist
        // for the chain to go on.
        bodyParts["Bip001"] = bodyParts["biped"].Find("Bip001");
        bodyParts["Bip001 Pelvis"] = bodyParts["Bip001"].Find("Bip001 Pelvis");
        bodyParts["spine"] = bodyParts["Bip001 Pelvis"].Find("Bip001 Spine");
        bodyParts["Bip001 Spine1"] = bodyParts["spine"].Find("Bip001 Spine1");
        bodyParts["Bip001 L Thigh"] = bodyParts["spine"].Find("Bip001 L Thigh");
        bodyParts["Bip001 R Thigh"] = bodyParts["spine"].Find("Bip001 R Thigh");
        bodyParts["Bip001 L Calf"] = bodyParts["Bip001 L Thigh"].Find("Bip001 L Calf");
        bodyParts["Bip001 R Calf"] = bodyParts["Bip001 R Thigh"].Find("Bip001 R Calf");
        bodyParts["Bip001 Spine2"] = bodyParts["Bip001 Spine1"].Find("Bip001 Spine2");
        bodyParts["Bip001 Spine3"] = bodyParts["Bip001 Spine2"].Find("Bip001 Spine3");
        // Head and arm paths are relative to Spine3 and pass through the Neck, which is not
        // stored.
        bodyParts["Bip001 Head"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 Head");
        bodyParts["Bip001 R UpperArm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm");
        bodyParts["Bip001 L UpperArm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm");
        // Forearms are looked up again from Spine3 by full path, not from the upper arm entries.
        bodyParts["Bip001 R Forearm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm");
        bodyParts["Bip001 L Forearm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");
    }
}
