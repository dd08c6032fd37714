/*
 * Links a GuiWindow to the NGUI window chosen by an EnumNGUIWindow. The window takes the enum's
 * name and an empty rect, and opening or closing it opens or closes the matching NGUI window
 * through NGUIWindowManager.
 */
using UnityEngine;

public class NGuiWindowBase : GuiWindow
{
    protected EnumNGUIWindow nguiEnum;

    public NGuiWindowBase(EnumNGUIWindow _nguiEnum) : base(_nguiEnum.ToString(), default(Rect))
    {
        this.nguiEnum = _nguiEnum;
    }

    public NGuiWindowBase(EnumNGUIWindow _nguiEnum, bool _bDrawBackground) : base(_nguiEnum.ToString(), default(Rect), _bDrawBackground)
    {
        this.nguiEnum = _nguiEnum;
    }

	public override void OnOpen()
	{
		NGUIWindowManager.Instance.Open(this.nguiEnum);
	}

	public override void OnClose()
	{
		NGUIWindowManager.Instance.Close(this.nguiEnum);
	}
}
