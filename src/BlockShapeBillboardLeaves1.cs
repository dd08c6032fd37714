/*
 * Draws leaves as four tilted planes laid out like the four-plane grass shape, each added once
 * with a normal perturbed by precomputed random jitter. A static table of 100 values is filled
 * once per process. A static counter shared by every instance walks that table three entries per
 * plane, so the jitter a block receives depends on how many planes were drawn before it. The
 * second constructor's scale widens, raises and lowers the planes.
 */
using System;
using UnityEngine;

public class BlockShapeBillboardLeaves1 : BlockShapeBillboardAbstract
{
    public BlockShapeBillboardLeaves1()
    {
    }

    /// <summary>
    /// With _scale 0.5, height becomes 2, the base is lowered 0.5 and planes widen by 0.5 on each
    /// side. The lean anchors move to -0.3 and 1.3, while extend stays 0.3.
    /// </summary>
    public BlockShapeBillboardLeaves1(float _scale)
    {
        this.height += 2f * _scale;
        this.x0offset -= _scale;
        this.x3offset += _scale;
        this.zOff = _scale;
        this.yPosSubtract = _scale;
    }
    static BlockShapeBillboardLeaves1()
    {
        System.Random random = new System.Random();
        BlockShapeBillboardLeaves1.randomOffsets = new float[100];
        for (int i = 0; i < BlockShapeBillboardLeaves1.randomOffsets.Length; i++)
        {
            // NextDouble lies in [0, 1), so each entry lies in [-0.3, 0). The Random is built with
            // its default constructor.
            BlockShapeBillboardLeaves1.randomOffsets[i] = (float)(random.NextDouble() * 0.3 - 0.3);
        }
    }
	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
        byte light = _lightingAround[LightingAround.Pos.Middle].sun;
        byte light2 = _lightingAround[LightingAround.Pos.Middle].block;
        // _vertices is not used: the base is flat at drawPos.y minus yPosSubtract, and the tops
        // are height above it.
        float num = _drawPos.y - this.yPosSubtract;
        float num2 = num + this.height;
        // Base points sit at the block's half-way marks, and tops lean out by extend. For example,
        // plane 0-4-5-1 tops out at z + 0.2 - 0.3 = z - 0.1.
        this.offsetY[0] = new Vector3(_drawPos.x - this.zOff, num, _drawPos.z + 0.5f);
        this.offsetY[1] = new Vector3(_drawPos.x + 1f + this.zOff, num, _drawPos.z);
        this.offsetY[2] = new Vector3(_drawPos.x + 0.5f, num, _drawPos.z - this.zOff);
        this.offsetY[3] = new Vector3(_drawPos.x, num, _drawPos.z + 1f + this.zOff);
        this.offsetY[4] = new Vector3(_drawPos.x - this.zOff, num2, _drawPos.z + this.x0offset - this.extend);
        this.offsetY[5] = new Vector3(_drawPos.x + 1f + this.zOff, num2, _drawPos.z + this.x0offset - this.extend);
        this.offsetY[6] = new Vector3(_drawPos.x + this.x0offset - this.extend, num2, _drawPos.z - this.zOff);
        this.offsetY[7] = new Vector3(_drawPos.x + this.x0offset - this.extend, num2, _drawPos.z + 1f + this.zOff);
        this.offsetY[8] = new Vector3(_drawPos.x - this.zOff, num, _drawPos.z + 1f - 0.5f);
        this.offsetY[9] = new Vector3(_drawPos.x + 1f + this.zOff, num, _drawPos.z + 1f);
        this.offsetY[10] = new Vector3(_drawPos.x + 1f - 0.5f, num, _drawPos.z - this.zOff);
        this.offsetY[11] = new Vector3(_drawPos.x + 1f, num, _drawPos.z + 1f + this.zOff);
        this.offsetY[12] = new Vector3(_drawPos.x - this.zOff, num2, _drawPos.z + this.x3offset + this.extend);
        this.offsetY[13] = new Vector3(_drawPos.x + 1f + this.zOff, num2, _drawPos.z + this.x3offset + this.extend);
        this.offsetY[14] = new Vector3(_drawPos.x + this.x3offset + this.extend, num2, _drawPos.z - this.zOff);
        this.offsetY[15] = new Vector3(_drawPos.x + this.x3offset + this.extend, num2, _drawPos.z + 1f + this.zOff);
        MeshBuilder meshDescription = _meshes[this.meshIndex];
        Rect _mesh_uv_coords = this.block.GetUVRect(this.meshIndex, BlockFace.Top, this.offsetY, _blockValue);
        // Wrapping the counter before use keeps it bounded; each of the 12 reads per call also
        // takes its index modulo 100.
        BlockShapeBillboardLeaves1.randomOffsetCounter %= BlockShapeBillboardLeaves1.randomOffsets.Length;
        // Worked normal for the defaults: edges (0,1,-0.6) and (1,1,-0.6) cross to (0,-0.6,-1).
        // With zero jitter, y becomes -1.8 * -0.6 = 1.08, giving roughly (0, 0.73, -0.68) after
        // normalizing.
        Vector3 normal = Vector3.Cross(this.offsetY[4] - this.offsetY[0], this.offsetY[5] - this.offsetY[0]);
        normal.x += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.z += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        // y has its sign reversed and is scaled by 1.8, and the halved jitter varies it slightly.
        normal.y = -1.8f * normal.y + BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length] * 0.5f;
        normal = normal.normalized;
        // Each plane is added once, with its own jittered normal and the shared UV rectangle.
        meshDescription.AddDoubleQuad(this.offsetY[0], BlockShape.uvZero, this.offsetY[4], BlockShape.uvRightBot, this.offsetY[5], BlockShape.uvOne, this.offsetY[1], BlockShape.uvLeftTop, normal, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        normal = Vector3.Cross(this.offsetY[7] - this.offsetY[3], this.offsetY[6] - this.offsetY[3]);
        normal.x += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.z += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.y = -1.8f * normal.y + BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length] * 0.5f;
        normal = normal.normalized;
        meshDescription.AddDoubleQuad(this.offsetY[3], BlockShape.uvZero, this.offsetY[7], BlockShape.uvRightBot, this.offsetY[6], BlockShape.uvOne, this.offsetY[2], BlockShape.uvLeftTop, normal, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        normal = Vector3.Cross(this.offsetY[9] - this.offsetY[8], this.offsetY[13] - this.offsetY[8]);
        normal.x += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.z += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.y = -1.8f * normal.y + BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length] * 0.5f;
        normal = normal.normalized;
        meshDescription.AddDoubleQuad(this.offsetY[8], BlockShape.uvZero, this.offsetY[9], BlockShape.uvRightBot, this.offsetY[13], BlockShape.uvOne, this.offsetY[12], BlockShape.uvLeftTop, normal, BlockShape.tngRight, _mesh_uv_coords, light, light2);
        normal = Vector3.Cross(this.offsetY[10] - this.offsetY[11], this.offsetY[14] - this.offsetY[11]);
        normal.x += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.z += BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length];
        normal.y = -1.8f * normal.y + BlockShapeBillboardLeaves1.randomOffsets[BlockShapeBillboardLeaves1.randomOffsetCounter++ % BlockShapeBillboardLeaves1.randomOffsets.Length] * 0.5f;
        normal = normal.normalized;
        meshDescription.AddDoubleQuad(this.offsetY[11], BlockShape.uvZero, this.offsetY[10], BlockShape.uvRightBot, this.offsetY[14], BlockShape.uvOne, this.offsetY[15], BlockShape.uvLeftTop, normal, BlockShape.tngRight, _mesh_uv_coords, light, light2);
	}

    /// <summary>
    /// zOff widens plane ends along their run; it is nonzero only with the scaled constructor.
    /// </summary>
    private float zOff;

    private float height = 1f;

    /// <summary>
    /// x0offset and x3offset anchor the near and far planes' tops, moved further by extend.
    /// </summary>
    private float x0offset = 0.2f;

    private float x3offset = 0.8f;

    private float extend = 0.3f;

    private Vector3[] offsetY = new Vector3[16];

    /// <summary>
    /// Filled once in the static constructor and read by every instance.
    /// </summary>
    private static float[] randomOffsets;

    /// <summary>
    /// Advanced by 12 per render call across all instances; not reset between calls.
    /// </summary>
    private static int randomOffsetCounter = 0;
}
