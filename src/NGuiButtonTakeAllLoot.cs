/*
 * On click, tells the linked loot container grid to take all items; nothing happens when the
 * reference or the component is missing.
 */
using UnityEngine;

public class NGuiButtonTakeAllLoot : MonoBehaviour
{
	public Transform InvGridLootContainer;

	protected void OnClick()
	{
		if (this.InvGridLootContainer != null && this.InvGridLootContainer.GetComponent<NGuiInvGridLootContainer>() != null)
		{
			this.InvGridLootContainer.GetComponent<NGuiInvGridLootContainer>().TakeAll();
		}
	}
}
