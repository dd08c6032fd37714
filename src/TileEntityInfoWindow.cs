/*
 * IMGUI window whose only control is an Ok button that closes it. The constructor ignores its
 * GameManager, and SetTileEntity has an empty body.
 */
using UnityEngine;

public class TileEntityInfoWindow : GuiWindow {

	public static string InfoWindowName = typeof(TileEntityInfoWindow).Name;

    int x;
    int y;
    int z;

    public TileEntityInfoWindow(GameManager _gm) : base(InfoWindowName, 240, 180, true)
    {
    }

    public override void DrawContent(bool _inputActive)
    {
        base.DrawContent(_inputActive);
        GUILayout.Space(20f);
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        if (base.DrawButton("Ok")){
            windowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);

        GUILayout.EndVertical();
    }

    public void SetTileEntity(TileEntity _te)
    {
    }
}
