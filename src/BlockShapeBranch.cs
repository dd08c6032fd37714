/*
 * Builds and draws a branch: an eight-sided prism through the block centre that sticks out past
 * the block's bottom and top, tilted 45 degrees and turned to one of four headings. createVertices
 * lays out eighteen local points. renderFull passes them with the block value through
 * rotateVertices, then adds eight textured side quads and two fan caps to the shape's mesh
 * builder. GetRotation and Rotate share the rotation range 0 to 3.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BlockShapeBranch : BlockShapeRotatedAbstract
{
	/// <summary>
	/// With 0.45 and 0.55, each narrow face is 0.1 wide and centred on 0.5. These values also set
	/// the cap UVs in renderFull, so changing them moves the geometry and the texture mapping
	/// together.
	/// </summary>
	protected float InsetLow = 0.45f;

	protected float InsetHigh = 0.55f;

	/// <summary>
	/// Gap from the block edge to the prism sides; 0.3 puts the sides at 0.3 and 0.7, giving a
	/// cross-section 0.4 wide.
	/// </summary>
	protected float depth = 0.3f;

	/// <summary>
	/// How far the prism extends past each end on Y; 0.45 puts the ends at -0.45 and 1.45, a length
	/// of 1.9.
	/// </summary>
	protected float Overhang = 0.45f;

	public BlockShapeBranch()
	{
		this.hasDecals = false;
		this.needsDecayCheck = false;
		this.modelOffsetY = 0f;
	}

	protected override void createVertices()
	{
		// Points 0-7 walk once round the cross-section at the low end, and 8-15 repeat that ring
		// at the high end, so points i and i+8 share an edge along Y. Points 16 and 17 are the
		// centres of the two ends. renderFull depends on this numbering.
		this.vertices = new Vector3[]
		{
			new Vector3(0f + this.InsetLow, -this.Overhang, 0f + this.depth),
			new Vector3(0f + this.InsetHigh, -this.Overhang, 0f + this.depth),
			new Vector3(1f - this.depth, -this.Overhang, 0f + this.InsetLow),
			new Vector3(1f - this.depth, -this.Overhang, 0f + this.InsetHigh),
			new Vector3(0f + this.InsetHigh, -this.Overhang, 1f - this.depth),
			new Vector3(0f + this.InsetLow, -this.Overhang, 1f - this.depth),
			new Vector3(0f + this.depth, -this.Overhang, 0f + this.InsetHigh),
			new Vector3(0f + this.depth, -this.Overhang, 0f + this.InsetLow),
			new Vector3(0f + this.InsetLow, 1f + this.Overhang, 0f + this.depth),
			new Vector3(0f + this.InsetHigh, 1f + this.Overhang, 0f + this.depth),
			new Vector3(1f - this.depth, 1f + this.Overhang, 0f + this.InsetLow),
			new Vector3(1f - this.depth, 1f + this.Overhang, 0f + this.InsetHigh),
			new Vector3(0f + this.InsetHigh, 1f + this.Overhang, 1f - this.depth),
			new Vector3(0f + this.InsetLow, 1f + this.Overhang, 1f - this.depth),
			new Vector3(0f + this.depth, 1f + this.Overhang, 0f + this.InsetHigh),
			new Vector3(0f + this.depth, 1f + this.Overhang, 0f + this.InsetLow),
			new Vector3(0.5f, -this.Overhang, 0.5f),
			new Vector3(0.5f, 1f + this.Overhang, 0.5f)
		};
	}

	/// <summary>
	/// Rotations 0-3 tilt the branch 45 degrees about Z and then turn it 0, 90, 180 or 270 degrees
	/// about Y. The right-hand factor acts first, so the yaw turns the already tilted branch. Any
	/// other value returns identity, which leaves the branch upright.
	/// </summary>
	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		Quaternion quaternion = Quaternion.identity;
		switch (_blockValue.rotation)
		{
		case 0:
			quaternion = Quaternion.AngleAxis(45f, Vector3.forward);
			break;
		case 1:
			quaternion = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(45f, Vector3.forward);
			break;
		case 2:
			quaternion = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(45f, Vector3.forward);
			break;
		case 3:
			quaternion = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(45f, Vector3.forward);
			break;
		}
		return quaternion;
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		Vector3[] array = this.rotateVertices(this.vertices, _drawPos, _blockValue);
		MeshBuilder meshDescription = _meshes[(int)this.meshIndex];
		// One colour from the middle light sample is used at every corner, so the whole branch is
		// lit evenly.
		Color lc = _lightingAround[LightingAround.Pos.Middle].ToColor();
		// Each side texture covers two neighbouring sides: a narrow face from uvZero to uvMidTop,
		// then the next diagonal face from uvMidBot to uvOne, so the two meet at the texture's
		// middle. North, for example, maps quad 0-1-9-8 and then quad 1-2-10-9.
		Rect textureAtlas = this.block.GetUVRect(this.meshIndex, BlockFace.North, array, _blockValue);
		Rect textureAtlas2 = this.block.GetUVRect(this.meshIndex, BlockFace.West, array, _blockValue);
		Rect textureAtlas3 = this.block.GetUVRect(this.meshIndex, BlockFace.South, array, _blockValue);
		Rect textureAtlas4 = this.block.GetUVRect(this.meshIndex, BlockFace.East, array, _blockValue);
		// Second rectangle for every face, chosen by damage; undamaged blocks and child blocks get
		// the empty rectangle.
		Rect textureAtlas5 = BlockUvHelper.GetLightUvRect(_blockValue);
		meshDescription.AddTexturedQuad(array[0], BlockShape.uvZero, lc, array[1], BlockShape.uvMidBot, lc, array[9], BlockShape.uvMidTop, lc, array[8], BlockShape.uvLeftTop, lc, textureAtlas, textureAtlas5);
		meshDescription.AddTexturedQuad(array[1], BlockShape.uvMidBot, lc, array[2], BlockShape.uvRightBot, lc, array[10], BlockShape.uvOne, lc, array[9], BlockShape.uvMidTop, lc, textureAtlas, textureAtlas5);
		meshDescription.AddTexturedQuad(array[2], BlockShape.uvZero, lc, array[3], BlockShape.uvMidBot, lc, array[11], BlockShape.uvMidTop, lc, array[10], BlockShape.uvLeftTop, lc, textureAtlas2, textureAtlas5);
		meshDescription.AddTexturedQuad(array[3], BlockShape.uvMidBot, lc, array[4], BlockShape.uvRightBot, lc, array[12], BlockShape.uvOne, lc, array[11], BlockShape.uvMidTop, lc, textureAtlas2, textureAtlas5);
		meshDescription.AddTexturedQuad(array[4], BlockShape.uvZero, lc, array[5], BlockShape.uvMidBot, lc, array[13], BlockShape.uvMidTop, lc, array[12], BlockShape.uvLeftTop, lc, textureAtlas3, textureAtlas5);
		meshDescription.AddTexturedQuad(array[5], BlockShape.uvMidBot, lc, array[6], BlockShape.uvRightBot, lc, array[14], BlockShape.uvOne, lc, array[13], BlockShape.uvMidTop, lc, textureAtlas3, textureAtlas5);
		meshDescription.AddTexturedQuad(array[6], BlockShape.uvZero, lc, array[7], BlockShape.uvMidBot, lc, array[15], BlockShape.uvMidTop, lc, array[14], BlockShape.uvLeftTop, lc, textureAtlas4, textureAtlas5);
		meshDescription.AddTexturedQuad(array[7], BlockShape.uvMidBot, lc, array[0], BlockShape.uvRightBot, lc, array[8], BlockShape.uvOne, lc, array[15], BlockShape.uvMidTop, lc, textureAtlas4, textureAtlas5);
		// The low-end cap fans around point 16 and uses the Top rectangle. Each ring point's UV is
		// its cross-section position pushed out to the edge of the square; for example, point 0 at
		// (0.45, 0.3) gets UV (0.45, 0). The cap therefore maps onto a larger octagon in UV space
		// than its own footprint.
		Rect textureAtlas6 = this.block.GetUVRect(this.meshIndex, BlockFace.Top, array, _blockValue);
		meshDescription.AddTexturedTriangle(array[1], new Vector2(this.InsetHigh, 0f), lc, array[0], new Vector2(this.InsetLow, 0f), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[2], new Vector2(1f, this.InsetLow), lc, array[1], new Vector2(this.InsetHigh, 0f), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[3], new Vector2(1f, this.InsetHigh), lc, array[2], new Vector2(1f, this.InsetLow), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[4], new Vector2(this.InsetHigh, 1f), lc, array[3], new Vector2(1f, this.InsetHigh), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[5], new Vector2(this.InsetLow, 1f), lc, array[4], new Vector2(this.InsetHigh, 1f), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[6], new Vector2(0f, this.InsetHigh), lc, array[5], new Vector2(this.InsetLow, 1f), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[7], new Vector2(0f, this.InsetLow), lc, array[6], new Vector2(0f, this.InsetHigh), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[0], new Vector2(this.InsetLow, 0f), lc, array[7], new Vector2(0f, this.InsetLow), lc, array[16], BlockShape.uvMiddle, lc, textureAtlas6, textureAtlas5);
		// The high-end cap fans around point 17 with the Bottom rectangle. It lists each edge in
		// the opposite order from the low-end cap (8 then 9, against 1 then 0), so the two caps
		// wind oppositely and face away from each other.
		Rect textureAtlas7 = this.block.GetUVRect(this.meshIndex, BlockFace.Bottom, array, _blockValue);
		meshDescription.AddTexturedTriangle(array[8], new Vector2(this.InsetLow, 0f), lc, array[9], new Vector2(this.InsetHigh, 0f), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[9], new Vector2(this.InsetHigh, 0f), lc, array[10], new Vector2(1f, this.InsetLow), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[10], new Vector2(1f, this.InsetLow), lc, array[11], new Vector2(1f, this.InsetHigh), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[11], new Vector2(1f, this.InsetHigh), lc, array[12], new Vector2(this.InsetHigh, 1f), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[12], new Vector2(this.InsetHigh, 1f), lc, array[13], new Vector2(this.InsetLow, 1f), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[13], new Vector2(this.InsetLow, 1f), lc, array[14], new Vector2(0f, this.InsetHigh), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[14], new Vector2(0f, this.InsetHigh), lc, array[15], new Vector2(0f, this.InsetLow), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
		meshDescription.AddTexturedTriangle(array[15], new Vector2(0f, this.InsetLow), lc, array[8], new Vector2(this.InsetLow, 0f), lc, array[17], BlockShape.uvMiddle, lc, textureAtlas7, textureAtlas5);
	}

	/// <summary>
	/// Steps one heading and wraps within 0-3: right from 3 wraps to 0, and left from 0 wraps to 3.
	/// Out-of-range input is pulled back by only one wrap; for example, 7 plus one becomes 0.
	/// </summary>
	public override byte Rotate(bool _bLeft, int _rotation)
	{
		_rotation += (_bLeft ? -1 : 1);
		if (_rotation > 3)
		{
			_rotation = 0;
		}
		if (_rotation < 0)
		{
			_rotation = 3;
		}
		return (byte)_rotation;
	}
}
