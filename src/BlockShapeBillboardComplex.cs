/*
 * Draws a block as three crossing planes, each larger than the block: two vertical diagonals and
 * one horizontal plane at half height. renderFull fills the reused offsetY buffer with twelve
 * corner points. It then adds each plane twice, with reversed corner order, through the mesh
 * builder chosen by meshIndex. Every plane is lit by the sun and block light sampled at the middle
 * position only.
 */
using UnityEngine;


public class BlockShapeBillboardComplex : BlockShapeBillboardAbstract
{
    public BlockShapeBillboardComplex()
    {
    }

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        // Corners 0-7 are the bottom and top of a box grown by 0.2 on every side. For drawPos
        // (10,5,20), corner 0 is (9.8,4.8,19.8) and corner 5 is (11.2,6.2,21.21), so each diagonal
        // plane is 1.4 units tall.
        this.offsetY[0] = new Vector3(_drawPos.x - 0.2f, _drawPos.y - 0.2f, _drawPos.z - 0.2f);
        this.offsetY[1] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y - 0.2f, _drawPos.z + 1f + 0.2f + 0.01f);
        this.offsetY[2] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y - 0.2f, _drawPos.z - 0.2f);
        this.offsetY[3] = new Vector3(_drawPos.x - 0.2f, _drawPos.y - 0.2f, _drawPos.z + 1f + 0.2f + 0.01f);
        this.offsetY[4] = new Vector3(_drawPos.x - 0.2f, _drawPos.y + 1f + 0.2f, _drawPos.z - 0.2f);
        this.offsetY[5] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y + 1f + 0.2f, _drawPos.z + 1f + 0.2f + 0.01f);
        this.offsetY[6] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y + 1f + 0.2f, _drawPos.z - 0.2f + 0.01f);
        this.offsetY[7] = new Vector3(_drawPos.x - 0.2f, _drawPos.y + 1f + 0.2f, _drawPos.z + 1f + 0.2f);
        // Corners 8-11 form the horizontal plane at drawPos.y + 0.5, spanning the same grown
        // square.
        this.offsetY[8] = new Vector3(_drawPos.x - 0.2f, _drawPos.y + 0.5f, _drawPos.z - 0.2f);
        this.offsetY[9] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y + 0.5f + 0.01f, _drawPos.z - 0.2f);
        this.offsetY[10] = new Vector3(_drawPos.x + 1f + 0.2f, _drawPos.y + 0.5f + 0.01f, _drawPos.z + 1f + 0.2f);
        this.offsetY[11] = new Vector3(_drawPos.x - 0.2f, _drawPos.y + 0.5f, _drawPos.z + 1f + 0.2f);
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        // Each plane appears twice, the second time with swapped corner order, so it gets both
        // windings.
        meshDescription.AddDoubleQuadMirrored(this.offsetY[0], this.offsetY[1], this.offsetY[5], this.offsetY[4], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[1], this.offsetY[0], this.offsetY[4], this.offsetY[5], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[3], this.offsetY[2], this.offsetY[6], this.offsetY[7], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[2], this.offsetY[3], this.offsetY[7], this.offsetY[6], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[8], this.offsetY[9], this.offsetY[10], this.offsetY[11], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[11], this.offsetY[10], this.offsetY[9], this.offsetY[8], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
	}

    /// <summary>
    /// Scratch buffer overwritten by every renderFull call on this instance.
    /// </summary>
    private Vector3[] offsetY = new Vector3[12];
}
