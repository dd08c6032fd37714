/*
 * On click, shows NextPanel and starts CurrentPanel's fade-out, which deactivates it when
 * finished; CurrentPanel needs an NGuiPanelFade.
 */
using UnityEngine;

public class NGuiSwitchToNextPanel : MonoBehaviour
{
	public Transform CurrentPanel;
	public Transform NextPanel;

    public NGuiSwitchToNextPanel() { }

    protected void OnClick()
	{
		NextPanel.gameObject.SetActive(true);
		CurrentPanel.GetComponent<NGuiPanelFade>().StartFadeOut();
	}
}
