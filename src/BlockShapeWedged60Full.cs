/*
 * A wedge-topped full block whose top rises from 0.5 at z = 0 to full height at z = 1. Collision
 * uses two step boxes and movement is blocked. renderFull draws four faces through AddFace plus
 * two trapezoid sides with hand-placed UVs.
 */
using UnityEngine;

public class BlockShapeWedged60Full : BlockShapeHalf
{
    public BlockShapeWedged60Full()
    {
        this.maxDensity = byte.MaxValue;
    }
    protected override void createVertices()
    {
        vertices = new Vector3[8]
		{
			new Vector3( 0f, 0f, 0f),
			new Vector3( 0f, 0.5f, 0f),
			new Vector3( 1f, 0.5f, 0f),
			new Vector3( 1f, 0f, 0f),
			new Vector3( 0f, 0f, 1f),
			new Vector3( 0f, 1f, 1f),
			new Vector3( 1f, 1f, 1f),
			new Vector3( 1f, 0f, 1f)
		};
    }

    protected override void createBoundingBoxes()
    {
        boundsArr = new UnityEngine.Bounds[]
		{
			BoundsUtils.fromOriginCube( 0f, 0f, 0f, 1f, 0.6f, 0.75f),
            BoundsUtils.fromOriginCube( 0f, 0f, 0.75f, 1f, 0.9f, 1f) 
		};
    }

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
	{
		return true;
	}

    public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        var array = rotateVertices(this.vertices, _drawPos, _blockValue);
        MeshBuilder _meshDescription = _meshes[textureId];
        var _type = _blockValue.rotation;
        // South, North, the sloped top and the bottom are four-sided faces, so AddFace derives
        // their UVs from the face and light sample.
        _meshDescription.AddFace(array[2], array[1], array[0], array[3], _blockValue, BlockFace.South, lightSouth(_type, _lightingAround), this.textureId);
        _meshDescription.AddFace(array[5], array[6], array[7], array[4], _blockValue, BlockFace.North, lightNorth(_type, _lightingAround), this.textureId);
        _meshDescription.AddFace(array[6], array[5], array[1], array[2], _blockValue, BlockFace.Top, lightTop(_type, _lightingAround), this.textureId);
        _meshDescription.AddFace(array[4], array[7], array[3], array[0], _blockValue, BlockFace.Bottom, lightBottom(_type, _lightingAround), this.textureId);
        var _uvs = BlockUvHelper.GetLightUvRect(_blockValue);
        var _c = lightEast(_type, _lightingAround).ToColor();
        Rect resultUVs = block.GetUVRect(textureId, BlockFace.East, array, _blockValue);
        // Each side corner gets a UV equal to its local (z, y). Corner 2 at z = 0, y = 0.5 takes
        // (0, 0.5) and corner 7 at z = 1, y = 0 takes (1, 0), so the texture is cut to the
        // trapezoid rather than stretched.
        _meshDescription.AddQuad(
            array[6], BlockShape.uvOne, _c,
            array[2], new Vector2(0f, 0.5f), _c,
            array[3], BlockShape.uvZero, _c,
            array[7], new Vector2(1f, 0f), _c,
            resultUVs,
            _uvs);
        var _c2 = lightWest(_type, _lightingAround).ToColor();
        Rect resultUVs2 = block.GetUVRect(textureId, BlockFace.West, array, _blockValue);
        // The west side applies the same (z, y) rule to corners 1, 5, 4 and 0.
        _meshDescription.AddQuad(
            array[1], new Vector2(0f, 0.5f), _c2,
            array[5], BlockShape.uvOne, _c2,
            array[4], new Vector2(1f, 0f), _c2,
            array[0], BlockShape.uvZero, _c2,
            resultUVs2,
            _uvs);
    }
}
