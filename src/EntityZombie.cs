using UnityEngine;

/// <summary>
/// A zombie; eyeHeightHackMod scales its eye height (lowered while it beats on a door below its feet).
/// </summary>
public class EntityZombie : EntityAlive
{
	public override Vector3 getHeadPosition()
	{
		return this.position + new Vector3(0f, this.height * 0.9f * this.eyeHeightHackMod, 0f);
	}

	public float eyeHeightHackMod = 1f;
}
