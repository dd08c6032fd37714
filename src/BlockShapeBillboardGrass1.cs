/*
 * Draws grass as two vertical planes crossing at the block centre. Height and outward extend are
 * set in the constructor and read from the grass base class. Base heights follow the terrain edge
 * midpoints when vertices are given. All four quads go through the tangent-mesh call with one UV
 * rectangle from the block.
 */
using UnityEngine;

public class BlockShapeBillboardGrass1 : BlockShapeBillboardGrassBase
{
    public BlockShapeBillboardGrass1()
    {
        // Height 1 and extend 0 make each plane exactly span the block and stand one unit tall.
        this.height = 1f;
        this.extend = 0f;
    }

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        float num = _drawPos.y;
        float num2 = _drawPos.y;
        float num3 = _drawPos.y;
        float num4 = _drawPos.y;
        if (_vertices != null)
        {
            // num5 aligns vertex 0 with drawPos.y. Each base height is the midpoint of one terrain
            // edge (0-3, 3-7, 0-4, 4-7) minus yPosSubtract, so a cell rising from y 0 to 0.4 along
            // edge 0-3 puts the first point 0.2 up.
            float num5 = _drawPos.y - _vertices[0].y;
            num = _vertices[0].y + (_vertices[3].y - _vertices[0].y) * 0.5f - this.yPosSubtract + num5;
            num2 = _vertices[3].y + (_vertices[7].y - _vertices[3].y) * 0.5f - this.yPosSubtract + num5;
            num3 = _vertices[0].y + (_vertices[4].y - _vertices[0].y) * 0.5f - this.yPosSubtract + num5;
            num4 = _vertices[4].y + (_vertices[7].y - _vertices[4].y) * 0.5f - this.yPosSubtract + num5;
        }
        // extend pushes plane ends past the block edges. Tops are base plus height, so each corner
        // keeps its own slope.
        this.offsetY[0] = new Vector3(_drawPos.x - this.extend, num, _drawPos.z + 0.5f);
        this.offsetY[1] = new Vector3(_drawPos.x + 1f + this.extend, num2, _drawPos.z + 0.5f);
        this.offsetY[2] = new Vector3(_drawPos.x + 0.5f, num3, _drawPos.z - this.extend);
        this.offsetY[3] = new Vector3(_drawPos.x + 0.5f, num4, _drawPos.z + 1f + this.extend);
        this.offsetY[4] = new Vector3(_drawPos.x - this.extend, num + this.height, _drawPos.z + 0.5f);
        this.offsetY[5] = new Vector3(_drawPos.x + 1f + this.extend, num2 + this.height, _drawPos.z + 0.5f);
        this.offsetY[6] = new Vector3(_drawPos.x + 0.5f, num3 + this.height, _drawPos.z - this.extend);
        this.offsetY[7] = new Vector3(_drawPos.x + 0.5f, num4 + this.height, _drawPos.z + 1f + this.extend);
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        Rect _mesh_uv_coords = this.block.GetUVRect(this.meshIndex, BlockFace.Top, this.offsetY, _blockValue);
        // Each plane is added twice, the second time with top and bottom corners reordered and UVs
        // swapped to match.
        meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[1], BlockShape.uvRightBot, this.offsetY[5], BlockShape.uvOne, this.offsetY[4], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[2], BlockShape.uvRightBot, this.offsetY[6], BlockShape.uvOne, this.offsetY[7], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[4], BlockShape.uvLeftTop, this.offsetY[5], BlockShape.uvOne, this.offsetY[1], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[7], BlockShape.uvLeftTop, this.offsetY[6], BlockShape.uvOne, this.offsetY[2], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
	}

	private Vector3[] offsetY = new Vector3[8];
}
