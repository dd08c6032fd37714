/*
 * Draws a bush by handing all rendering to a single leaf billboard shape held inside it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BlockShapeBush : BlockShapeBillboardAbstract
{
	private BlockShape[] m_vPlants = new BlockShape[]
	{
		new BlockShapeBillboardLeaves1()
	};

	public BlockShapeBush()
	{
	}

	public override void Init(Block _block)
	{
		base.Init(_block);
		// Children get this shape's mesh index before their own Init runs; renderFull only ever
		// uses the first child.
		for (int i = 0; i < this.m_vPlants.Length; i++)
		{
			this.m_vPlants[i].meshIndex = this.meshIndex;
		}
		foreach (BlockShape meshDescription in this.m_vPlants)
		{
			meshDescription.Init(_block);
		}
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		this.m_vPlants[0].renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}
}
