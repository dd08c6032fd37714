/*
 * The parent's tip with vertex 4 lowered to the floor, so the raised edge slopes down at z=1.
 */
using UnityEngine;

public class BlockShapeWedged60TipCorner : BlockShapeWedged60Tip
{

	protected override void createVertices()
	{
		vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 1f) };
	}
}
