/*
 * Loads every Texture2D under the Skins resources folder and picks one: the index saved under
 * skin.index in PlayerPrefs if present, otherwise a random one. Drawing, updating, opening and
 * closing add nothing to the base window.
 */
using System;
using UnityEngine;

public class SkinPreviewWindow : GuiWindow {

	public static string SkinWindowName = typeof(SkinPreviewWindow).Name;

    private UnityEngine.Object[] skinsList;

    private Texture2D skin;

    private int skinIndex;

    public SkinPreviewWindow() : base(SkinPreviewWindow.SkinWindowName, 450, 500, true)
	{
		this.skinsList = SkinPreviewWindow.LoadSkins();
        if (PlayerPrefs.HasKey("skin.index")) {
            this.skinIndex = PlayerPrefs.GetInt("skin.index");
        }
        else {
            // Random.Range with int arguments excludes the upper bound, so the pick stays within
            // the list.
            this.skinIndex = UnityEngine.Random.Range(0, this.skinsList.Length);
        }
		// A saved index past the end, such as 5 with three skins, falls back to the first skin.
		if (this.skinIndex >= this.skinsList.Length)
		{
			this.skinIndex = 0;
		}
		this.skin = (Texture2D)this.skinsList[this.skinIndex];
		// Point filtering keeps texels sharp when the skin is scaled.
		this.skin.filterMode = FilterMode.Point;
	}

	public override void DrawContent(bool _inputActive)
	{
		base.DrawContent(_inputActive);
	}

    public override void OnUpdate()
	{
	}

	public static UnityEngine.Object[] LoadSkins()
	{
		return Resources.LoadAll("Skins", typeof(Texture2D));
	}

	public override void OnOpen()
	{
	}

	public override void OnClose()
	{
	}
}
