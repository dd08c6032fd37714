/*
 * Maps the player's Bip001 skeleton into the shared bodyParts lookup that the ragdoll base class
 * uses for hit transforms and colliders, and keeps the head nub for head queries. assignBodyParts
 * walks down from the active avatar transform. If there is no Bip001 root, it logs a warning and
 * stores only the biped entry. The model reports that it has a ragdoll but never that one is
 * active, so the base keeps updating the model offset and skips the death ragdoll. SetSkinTexture
 * also swaps the main texture on a child named body.
 */
using UnityEngine;

public class EModelPlayer : EModelRagdoll
{
	Transform head;
	
	public EModelPlayer()
	{
	}
	
    protected override void assignBodyParts()
    {
    	Transform activeT = avatarController.GetActiveTransform();
    	
        bodyParts["biped"] = activeT;
        // The check below stops the chain early, because every later Find starts from a bone found
        // on an earlier line.
        Transform bip = bodyParts["biped"].Find("Bip001");
        
        if (bip == null)
        {
        	Debug.LogWarning("Incompatible skeleton on " + activeT.name);
        	return;
        }	
        
        bodyParts["Bip001"] = bip;
        bodyParts["Bip001 Pelvis"] = bodyParts["Bip001"].Find("Bip001 Pelvis");
        bodyParts["spine"] = bodyParts["Bip001 Pelvis"].Find("Bip001 Spine");
        bodyParts["Bip001 Spine1"] = bodyParts["spine"].Find("Bip001 Spine1");
        bodyParts["Bip001 L Thigh"] = bodyParts["spine"].Find("Bip001 L Thigh");
        bodyParts["Bip001 R Thigh"] = bodyParts["spine"].Find("Bip001 R Thigh");
        bodyParts["Bip001 L Calf"] = bodyParts["Bip001 L Thigh"].Find("Bip001 L Calf");
        bodyParts["Bip001 R Calf"] = bodyParts["Bip001 R Thigh"].Find("Bip001 R Calf");
        bodyParts["Bip001 Spine2"] = bodyParts["Bip001 Spine1"].Find("Bip001 Spine2");
        bodyParts["Bip001 Spine3"] = bodyParts["Bip001 Spine2"].Find("Bip001 Spine3");
        // Neck gets no entry of its own; the head and arm paths go through it from Spine3.
        bodyParts["Bip001 Head"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 Head");
        bodyParts["Bip001 R UpperArm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm");
        bodyParts["Bip001 L UpperArm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm");
        bodyParts["Bip001 R Forearm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm");
        bodyParts["Bip001 L Forearm"] = bodyParts["Bip001 Spine3"].Find("Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm");
        
        // Set only once the skeleton check has passed; after an early return head keeps whatever
        // it held before, which is null until a call succeeds.
        head = bodyParts["Bip001 Head"].Find("Bip001 HeadNub");
    }
    
    public override Transform GetHeadTransform()
    {
    	return head;
    }
    
    protected override bool hasRagdoll()
    {
    	return true;
    }
    
    protected override bool isRagdollActive()
    {
    	return false;
    }
    
    public override void SetSkinTexture(string _textureName)
    {
    	base.SetSkinTexture(_textureName);
    	
    	// Transform.Find with a plain name looks up a direct child by that name, here the name of
    	// the first child.
    	Transform t = modelTransform.Find(modelTransform.GetChild(0).name);
    	Transform body = null;
    
    	if (t != null)
    	{
    		// A model without a body child keeps the texture the base call set.
    		if ((body = t.Find("body")) != null)
    		{
		    	Texture2D texture = Resources.Load("Entities/" + _textureName, typeof(Texture2D)) as Texture2D;
				body.renderer.material.mainTexture = texture;
			}
    	}
    }
    
}
