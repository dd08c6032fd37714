/*
 * On Awake, leaves only the first child of this object active; it needs at least one child.
 */
using UnityEngine;

public class NGuiPanelDeactivateChilds : MonoBehaviour
{
    public NGuiPanelDeactivateChilds() { }

	protected void Awake()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}

		transform.GetChild(0).gameObject.SetActive(true);
	}
}
