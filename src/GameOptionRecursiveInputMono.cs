/*
 * Passes this object's UIInput text on as an OnInput message to its grandparent object.
 */
using System.Xml.XPath;

using UnityEngine;

public class GameOptionRecursiveInputMono : MonoBehaviour
{
	protected void OnInput(string text)
	{
		base.transform.parent.parent.gameObject.SendMessage("OnInput",  this.GetComponent<UIInput>().text, SendMessageOptions.RequireReceiver);
	}
}
