/*
 * Draws a block as two vertical planes crossing at the block centre, one along x and one along z.
 * A scale given at construction can widen and heighten them. When terrain vertices are supplied,
 * each plane's base follows the midpoints of the terrain cell edges, so the cross sits on sloped
 * ground.
 */
using UnityEngine;


public class BlockShapeBillboardCross : BlockShapeBillboardAbstract
{
    public BlockShapeBillboardCross()
    {
    }


    /// <summary>
    /// With _scaleAdd 0.25, planes run from -0.25 to 1.25 across the block and stand 1.25 tall.
    /// yPosSubtract also grows by 0.25, which lowers the base when terrain vertices are given.
    /// </summary>
    public BlockShapeBillboardCross(float _scaleAdd)
    {
        this.addScale = _scaleAdd;
        this.totalHeight = 1f + _scaleAdd;
        this.yPosSubtract += _scaleAdd;
    }



	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        float num = _drawPos.y;
        float num2 = _drawPos.y;
        float num3 = _drawPos.y;
        float num4 = _drawPos.y;
        // Without vertices, all four base points stay at drawPos.y and yPosSubtract is not
        // applied.
        if (_vertices != null)
        {
            // num5 shifts terrain heights so vertex 0 lines up with drawPos.y. With vertices[0].y
            // 3, vertices[3].y 3.4 and drawPos.y 5, num5 is 2 and num is 3 + 0.2 - yPosSubtract +
            // 2, i.e. 5.2 when yPosSubtract is 0.
            float num5 = _drawPos.y - _vertices[0].y;
            num = _vertices[0].y + (_vertices[3].y - _vertices[0].y) * 0.5f - this.yPosSubtract + num5;
            num2 = _vertices[3].y + (_vertices[7].y - _vertices[3].y) * 0.5f - this.yPosSubtract + num5;
            num3 = _vertices[0].y + (_vertices[4].y - _vertices[0].y) * 0.5f - this.yPosSubtract + num5;
            num4 = _vertices[4].y + (_vertices[7].y - _vertices[4].y) * 0.5f - this.yPosSubtract + num5;
        }
        this.offsetY[0] = new Vector3(_drawPos.x - this.addScale, num, _drawPos.z + 0.5f);
        this.offsetY[1] = new Vector3(_drawPos.x + 1f + this.addScale, num2, _drawPos.z + 0.5f);
        this.offsetY[2] = new Vector3(_drawPos.x + 0.5f, num3, _drawPos.z - this.addScale);
        this.offsetY[3] = new Vector3(_drawPos.x + 0.5f, num4, _drawPos.z + 1f + this.addScale);
        this.offsetY[4] = new Vector3(_drawPos.x - this.addScale, num + this.totalHeight, _drawPos.z + 0.5f);
        this.offsetY[5] = new Vector3(_drawPos.x + 1f + this.addScale, num2 + this.totalHeight, _drawPos.z + 0.5f);
        this.offsetY[6] = new Vector3(_drawPos.x + 0.5f, num3 + this.totalHeight, _drawPos.z - this.addScale);
        this.offsetY[7] = new Vector3(_drawPos.x + 0.5f, num4 + this.totalHeight, _drawPos.z + 1f + this.addScale);
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        // Each plane is added in both corner orders so it has both windings.
        meshDescription.AddDoubleQuadMirrored(this.offsetY[0], this.offsetY[1], this.offsetY[5], this.offsetY[4], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[1], this.offsetY[0], this.offsetY[4], this.offsetY[5], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[3], this.offsetY[2], this.offsetY[6], this.offsetY[7], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[2], this.offsetY[3], this.offsetY[7], this.offsetY[6], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
	}

    /// <summary>
    /// Cross billboards never block movement through any face.
    /// </summary>
    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return false;
    }

    private Vector3[] offsetY = new Vector3[8];

    private float addScale;

	private float totalHeight = 1f;
}
