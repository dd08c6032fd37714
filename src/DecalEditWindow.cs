/*
 * IMGUI dialog for editing a block's decal. SetBlock takes a copy of the block value at a position
 * and remembers the clicked face. DrawContent lets the user toggle the decal and set a texture
 * index on that copy, and Ok writes the copy back through SetBlockRPC and closes. SetBlock must
 * run before the window draws, because every edit acts on its copy.
 */
using UnityEngine;

public class DecalEditWindow : GuiWindow {

	public static string DecalWindowName = typeof(DecalEditWindow).Name;

    Vector3i blockPos;
    BlockValue blockValue;
    BlockFace blockFace;
    GameManager gm;

    public DecalEditWindow(GameManager _gm) : base(DecalWindowName, 220, 140, true)
    {
        gm = _gm;
    }

    public override void DrawContent(bool _inputActive)
    {
        base.DrawContent(_inputActive);
        GUILayout.Space(20f);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        blockValue.decal = GUILayout.Toggle(blockValue.decal, " Decal on", GUILayout.Width(80));
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        GUILayout.Label("Texture idx:", GUILayout.Width(80));
        int textureIdx;
        // Text that does not parse leaves the index unchanged. The byte cast keeps only the low 8
        // bits, so 300 becomes 44.
        if (int.TryParse(GUILayout.TextField(blockValue.decalTextureIdx + "", GUILayout.Width(40)), out textureIdx)) {
            blockValue.decalTextureIdx = (byte) textureIdx;
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);

        GUILayout.BeginHorizontal();
        GUILayout.Space(20f);
        if (base.DrawButton("Ok")){
            // With the decal off, the face is reset to Top, so only an enabled decal records the
            // clicked face.
            if (blockValue.decal){
                blockValue.decalBlockFace = blockFace;
            } else {
                blockValue.decalBlockFace = BlockFace.Top;
            }
            gm.World.SetBlockRPC(blockPos, blockValue);
            windowManager.Close(this);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(10f);

        GUILayout.EndVertical();
    }

    public void SetBlock(Vector3i _blockPos, BlockFace _blockFace)
    {
        blockFace = _blockFace;
        blockPos = _blockPos;
        blockValue = gm.World.GetBlock(_blockPos);
    }
}
