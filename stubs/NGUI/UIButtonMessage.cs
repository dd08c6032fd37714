// Stand-in for the UI plug-in: UIButtonMessage, which sends a message to its target when its object is clicked.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	protected void OnClick()
	{
		if (this.enabled)
		{
			(this.target != null ? this.target : base.gameObject).SendMessage(this.functionName, base.gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
