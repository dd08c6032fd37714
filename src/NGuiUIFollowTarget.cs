using UnityEngine;

/// <summary>
/// Keeps the HUD object it is on over its target, offset by offset; without a target it stays where it is.
/// </summary>
public class NGuiUIFollowTarget : MonoBehaviour
{
	public Transform target;

	public Vector3 offset;

	protected void LateUpdate()
	{
		if (this.target != null)
		{
			base.transform.position = this.target.position + this.offset;
		}
	}
}
