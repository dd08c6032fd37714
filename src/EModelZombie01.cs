/*
 * Fills the ragdoll bodyParts map for zombie models whose skeleton uses different bone names. The
 * root, hips and spine bones are stored under the Bip001 keys. Legs, arms and head go under this
 * skeleton's own names, not the Bip001 keys that RagdollEntity reads for those parts. Without an
 * avatar controller nothing is stored.
 */
using UnityEngine;

public class EModelZombie01 : EModelRagdoll
{
    public EModelZombie01()
    {
    }

    protected override void assignBodyParts()
    {
        if (avatarController == null)
			return; 
        
        bodyParts["biped"] = avatarController.GetActiveTransform();
        // The Origin bone stands in the Bip001 slot, so Pelvis and Spine lookups chain from it.
        bodyParts["Bip001"] = bodyParts["biped"].Find("Origin");
        bodyParts["Bip001 Pelvis"] = bodyParts["Bip001"].Find("Hips");
        
        bodyParts["Spine"] = bodyParts["Bip001 Pelvis"].Find("Spine");
        bodyParts["Bip001 Spine1"] = bodyParts["Spine"].Find("Spine1");
        
        bodyParts["LeftUpLeg"] = bodyParts["Bip001 Pelvis"].Find("LeftUpLeg");
        bodyParts["RightUpLeg"] = bodyParts["Bip001 Pelvis"].Find("RightUpLeg");
        
        bodyParts["LeftLeg"] = bodyParts["LeftUpLeg"].Find("LeftLeg");
        bodyParts["RightLeg"] = bodyParts["RightUpLeg"].Find("RightLeg");
        
        bodyParts["Bip001 Spine2"] = bodyParts["Bip001 Spine1"].Find("Spine2");
        bodyParts["Bip001 Spine3"] = bodyParts["Bip001 Spine2"].Find("Spine3");
        
        bodyParts["Head"] = bodyParts["Bip001 Spine3"].Find("Neck/Head");

        bodyParts["RightArm"] = bodyParts["Bip001 Spine3"].Find("RightShoulder/RightArm");
        bodyParts["LeftArm"] = bodyParts["Bip001 Spine3"].Find("LeftShoulder/LeftArm");
        
        // Forearms sit under an extra roll bone, so the path runs through it.
        bodyParts["RightForeArm"] = bodyParts["RightArm"].Find("RightArmRoll/RightForeArm");
        bodyParts["LeftForeArm"] = bodyParts["LeftArm"].Find("LeftArmRoll/LeftForeArm");
    }
}
