using UnityEngine;

// One texture of an atlas: its rectangle in the atlas, how many blocks (wide, high) it spans before it repeats,
// and the material and map colour it stands for.
public struct UVRectTiling
{
	public static UVRectTiling Empty = new UVRectTiling();

	public Rect uv;

	public int blockW;

	public int blockH;

	public BlockMaterial material;

	public Color color;
}
