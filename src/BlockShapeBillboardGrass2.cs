/*
 * Draws grass as four tilted planes, two facing along x and two along z. Their bases sit on the
 * block floor and their tops lean outward past the block. Terrain vertices are ignored; height
 * comes from drawPos.y less yPosSubtract. The sixteen corner points are built in fixed slots, then
 * each plane is added twice through the tangent-mesh call with a single UV rectangle from the
 * block.
 */
using UnityEngine;

public class BlockShapeBillboardGrass2 : BlockShapeBillboardGrassBase
{
    public BlockShapeBillboardGrass2()
    {
        this.height = 1f;
        this.extend = 0.3f;
    }

    /// <summary>
    /// With _scale 0.5, height becomes 2, the base drops by 0.5 and planes widen by 0.5 on each
    /// side. The lean anchors move to -0.3 and 1.3, and extend keeps its default of 0 here.
    /// </summary>
    public BlockShapeBillboardGrass2(float _scale)
    {
        this.height += 2f * _scale;
        this.x0offset -= _scale;
        this.x3offset += _scale;
        this.zOff = _scale;
        this.yPosSubtract = _scale;
    }

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        float y = _drawPos.y - this.yPosSubtract;
        float y2 = y + this.height;
        // Default trace (zOff 0, extend 0.3): plane 0-1-5-4 runs at the base from z+0.4 to z. At
        // the top it runs along z-0.1 (0.2 - 0.3), so it leans toward negative z.
        this.offsetY[0] = new Vector3(_drawPos.x - this.zOff, y, _drawPos.z + 0.4f);
        this.offsetY[1] = new Vector3(_drawPos.x + 1f + this.zOff, y, _drawPos.z);
        this.offsetY[2] = new Vector3(_drawPos.x + 0.4f, y, _drawPos.z - this.zOff);
        this.offsetY[3] = new Vector3(_drawPos.x, y, _drawPos.z + 1f + this.zOff);
        this.offsetY[4] = new Vector3(_drawPos.x - this.zOff, y2, _drawPos.z + this.x0offset - this.extend);
        this.offsetY[5] = new Vector3(_drawPos.x + 1f + this.zOff, y2, _drawPos.z + this.x0offset - this.extend);
        this.offsetY[6] = new Vector3(_drawPos.x + this.x0offset - this.extend, y2, _drawPos.z - this.zOff);
        this.offsetY[7] = new Vector3(_drawPos.x + this.x0offset - this.extend, y2, _drawPos.z + 1f + this.zOff);
        // Corners 8-15 mirror 0-7 toward the far sides. By default plane 8-9-13-12 tops out at
        // z+1.1 (0.8 + 0.3) and plane 11-10-14-15 at x+1.1.
        this.offsetY[8] = new Vector3(_drawPos.x - this.zOff, y, _drawPos.z + 1f - 0.4f);
        this.offsetY[9] = new Vector3(_drawPos.x + 1f + this.zOff, y, _drawPos.z + 1f);
        this.offsetY[10] = new Vector3(_drawPos.x + 1f - 0.4f, y, _drawPos.z - this.zOff);
        this.offsetY[11] = new Vector3(_drawPos.x + 1f, y, _drawPos.z + 1f + this.zOff);
        this.offsetY[12] = new Vector3(_drawPos.x - this.zOff, y2, _drawPos.z + this.x3offset + this.extend);
        this.offsetY[13] = new Vector3(_drawPos.x + 1f + this.zOff, y2, _drawPos.z + this.x3offset + this.extend);
        this.offsetY[14] = new Vector3(_drawPos.x + this.x3offset + this.extend, y2, _drawPos.z - this.zOff);
        this.offsetY[15] = new Vector3(_drawPos.x + this.x3offset + this.extend, y2, _drawPos.z + 1f + this.zOff);
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        Rect _mesh_uv_coords = this.block.GetUVRect(this.meshIndex, BlockFace.Top, this.offsetY, _blockValue);
        // The first four calls add each plane once; the last four add them again with corner order
        // and UVs reordered for the other side.
        meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[1], BlockShape.uvRightBot, this.offsetY[5], BlockShape.uvOne, this.offsetY[4], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[2], BlockShape.uvRightBot, this.offsetY[6], BlockShape.uvOne, this.offsetY[7], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[8], BlockShape.uvZero, this.offsetY[9], BlockShape.uvRightBot, this.offsetY[13], BlockShape.uvOne, this.offsetY[12], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[11], BlockShape.uvZero, this.offsetY[10], BlockShape.uvRightBot, this.offsetY[14], BlockShape.uvOne, this.offsetY[15], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[4], BlockShape.uvLeftTop, this.offsetY[5], BlockShape.uvOne, this.offsetY[1], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[7], BlockShape.uvLeftTop, this.offsetY[6], BlockShape.uvOne, this.offsetY[2], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[8], BlockShape.uvZero, this.offsetY[12], BlockShape.uvLeftTop, this.offsetY[13], BlockShape.uvOne, this.offsetY[9], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[11], BlockShape.uvZero, this.offsetY[15], BlockShape.uvLeftTop, this.offsetY[14], BlockShape.uvOne, this.offsetY[10], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
	}

    /// <summary>
    /// Widening applied to each plane end; set only by the scaled constructor.
    /// </summary>
    private float zOff;

    /// <summary>
    /// x0offset and x3offset are where the near and far planes' tops sit before extend is applied.
    /// </summary>
    private float x0offset = 0.2f;

    private float x3offset = 0.8f;

    private Vector3[] offsetY = new Vector3[16];
}
