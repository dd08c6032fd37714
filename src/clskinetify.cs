using UnityEngine;

/// <summary>
/// Holds a body kinematic while its animation drives it; metgodriven hands it to physics: every
/// rigidbody below it stops being kinematic and the animation stops.
/// </summary>
public class clskinetify : MonoBehaviour
{
	public void metgodriven()
	{
		foreach (Rigidbody body in this.GetComponentsInChildren<Rigidbody>())
		{
			body.isKinematic = false;
		}
		if (this.animation != null)
		{
			this.animation.enabled = false;
		}
	}
}
