/*
 * Draws a block as two vertical planes along its diagonals, one unit tall. Corner points come from
 * the block's draw position, or from terrain vertices 0, 7, 3 and 4 when those are given. In that
 * case the vertices are shifted as a group so vertex 0 sits at drawPos.y. Which mesh call adds the
 * planes depends on meshIndex: the tangent mesh gets explicit UVs, an up normal and a tangent,
 * while every other mesh gets mirrored quads.
 */
using UnityEngine;


public class BlockShapeBillboardDiagonal : BlockShapeBillboardAbstract
{
    public BlockShapeBillboardDiagonal()
    {
    }

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        // num is the plane width along each axis and totalHeight is the plane height; both are 1.
        float num = 1f;
		float totalHeight = num;
        if (_vertices == null)
        {
            float y = _drawPos.y;
            float y2 = _drawPos.y;
            float y3 = _drawPos.y;
            float y4 = _drawPos.y;
            this.offsetY[0] = new Vector3(_drawPos.x, y, _drawPos.z);
            this.offsetY[1] = new Vector3(_drawPos.x + num, y2, _drawPos.z + num);
            this.offsetY[2] = new Vector3(_drawPos.x + num, y3, _drawPos.z);
            this.offsetY[3] = new Vector3(_drawPos.x, y4, _drawPos.z + num);
            this.offsetY[4] = new Vector3(_drawPos.x, y + totalHeight, _drawPos.z);
            this.offsetY[5] = new Vector3(_drawPos.x + num, y2 + totalHeight, _drawPos.z + num);
            this.offsetY[6] = new Vector3(_drawPos.x + num, y3 + totalHeight, _drawPos.z);
            this.offsetY[7] = new Vector3(_drawPos.x, y4 + totalHeight, _drawPos.z + num);
        }
        else
        {
            // Only the y offset of vertex 0 is applied to all four points, so the relative slopes
            // between terrain corners are kept. For example, vertex 0 at y 3 with drawPos.y 5
            // lifts every corner by 2.
            float num2 = _drawPos.y - _vertices[0].y;
            this.offsetY[0] = _vertices[0] + new Vector3(0f, num2, 0f);
            this.offsetY[1] = _vertices[7] + new Vector3(0f, num2, 0f);
            this.offsetY[2] = _vertices[3] + new Vector3(0f, num2, 0f);
            this.offsetY[3] = _vertices[4] + new Vector3(0f, num2, 0f);
            this.offsetY[4] = new Vector3(_vertices[0].x, _vertices[0].y + totalHeight + num2, _vertices[0].z);
            this.offsetY[5] = new Vector3(_vertices[7].x, _vertices[7].y + totalHeight + num2, _vertices[7].z);
            this.offsetY[6] = new Vector3(_vertices[3].x, _vertices[3].y + totalHeight + num2, _vertices[3].z);
            this.offsetY[7] = new Vector3(_vertices[4].x, _vertices[4].y + totalHeight + num2, _vertices[4].z);
        }
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        if (this.meshIndex == MeshDescription.meshTangents)
        {
            // The UV rectangle is looked up once from the block for the top face and shared by all
            // four quads.
            Rect _mesh_uv_coords = this.block.GetUVRect(this.meshIndex, BlockFace.Top, this.offsetY, _blockValue);
            // Pairs of calls add the same plane with reversed corner order and matching UV
            // corners, so both sides of each diagonal are built.
            meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[1], BlockShape.uvRightBot, this.offsetY[5], BlockShape.uvOne, this.offsetY[4], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
            meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[2], BlockShape.uvRightBot, this.offsetY[6], BlockShape.uvOne, this.offsetY[7], BlockShape.uvLeftTop, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
            meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[4], BlockShape.uvLeftTop, this.offsetY[5], BlockShape.uvOne, this.offsetY[1], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
            meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[7], BlockShape.uvLeftTop, this.offsetY[6], BlockShape.uvOne, this.offsetY[2], BlockShape.uvRightBot, Vector3.up, BlockShape.tngRight, _mesh_uv_coords, light, light2);
            // Returning here keeps the tangent mesh from also receiving the mirrored quads below.
            return;
        }
        // Non-tangent meshes take the same two planes, each added in both corner orders.
        meshDescription.AddDoubleQuadMirrored(this.offsetY[0], this.offsetY[1], this.offsetY[5], this.offsetY[4], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[1], this.offsetY[0], this.offsetY[4], this.offsetY[5], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[3], this.offsetY[2], this.offsetY[6], this.offsetY[7], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
        meshDescription.AddDoubleQuadMirrored(this.offsetY[2], this.offsetY[3], this.offsetY[7], this.offsetY[6], _blockValue, MeshBuilder.offsetUVCache, BlockFace.Top, light, light2, this.meshIndex);
	}

    /// <summary>
    /// Reused corner buffer, overwritten on every render.
    /// </summary>
    private Vector3[] offsetY = new Vector3[8];
}
