/*
 * Page button that, when clicked, moves the first sibling grid under its parent by PageAdd pages.
 */
using UnityEngine;


public class NGuiInvGridPageButton : MonoBehaviour
{
    public int PageAdd;

    private NGuiInvGrid invGrid;

    protected void Awake()
    {
        // If no sibling has a grid, invGrid stays null and clicks do nothing.
        for (int i = 0; i < base.transform.parent.childCount; i++)
        {
            Transform child = base.transform.parent.GetChild(i);
            invGrid = child.GetComponent<NGuiInvGrid>();
            if (invGrid != null)
            {
                break;
            }
        }
    }

    protected void OnClick()
    {
        if (invGrid)
        {
            invGrid.SetPage(invGrid.GetPage() + PageAdd);
        }
    }
}
