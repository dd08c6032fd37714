/*
 * Lets Tab move NGUI selection along a chain of inputs; a component marked startsSelected takes
 * selection at start unless an active object already holds it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class UITabbingMono : MonoBehaviour
{
	public bool startsSelected;

	public UITabbingMono nextInput;

	protected void Start()
	{
		if (this.startsSelected && (UICamera.selectedObject == null || !NGUITools.GetActive(UICamera.selectedObject)))
		{
			UICamera.selectedObject = base.gameObject;
		}
	}

	protected void OnKey(KeyCode key)
	{
		// Only an enabled, active component with a next link reacts, and only to Tab.
		if (base.enabled && NGUITools.GetActive(base.gameObject) && this.nextInput != null && key == KeyCode.Tab)
		{
			UICamera.selectedObject = this.nextInput.gameObject;
		}
	}
}
