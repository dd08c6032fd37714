/*
 * On hover, sends its transform and CommandIndex up the hierarchy to a SetHoveredItem receiver;
 * Unity logs an error if there is none.
 */
using UnityEngine;

public class NGuiRadialButton : MonoBehaviour
{
	public int CommandIndex;

    public NGuiRadialButton() { }

    protected void OnHover(bool isOver)
	{
		if (isOver)
		{
			base.SendMessageUpwards("SetHoveredItem", new object[]
			{
				base.transform,
				this.CommandIndex
			}, SendMessageOptions.RequireReceiver);
		}
	}
}
