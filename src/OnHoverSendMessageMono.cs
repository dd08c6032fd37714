/*
 * Relays hover-in events and a toggled open flag on each click to MessageTarget, a receiver such
 * as MonoGameOptionRow.
 */
using UnityEngine;

public class OnHoverSendMessageMono : MonoBehaviour
{
	public GameObject MessageTarget;

	private bool isShowing;

	protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			this.MessageTarget.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected void OnClick()
	{
		// The flag starts false, so the first click sends true; it flips on every click.
		this.isShowing = !this.isShowing;
		this.MessageTarget.SendMessage("OnDropDownClick", this.isShowing, SendMessageOptions.DontRequireReceiver);
	}
}
