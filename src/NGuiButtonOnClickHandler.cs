/*
 * Relays click and hover messages to the assigned delegate with this object's transform, so one
 * listener can tell buttons apart; an unset delegate drops the event.
 */
using UnityEngine;

public class NGuiButtonOnClickHandler : MonoBehaviour
{
	public INGuiButtonOnClick OnClickDelegate;

	public INGuiButtonOnHover OnHoverDelegate;

	public void OnClick()
	{
		if (OnClickDelegate != null)
		{
			OnClickDelegate.NGuiButtonOnClick(base.transform);
		}
	}

	public void OnHover(bool _isOver)
	{
		if (OnHoverDelegate != null)
		{
			OnHoverDelegate.NGuiButtonOnHover(base.transform, _isOver);
		}
	}
}
