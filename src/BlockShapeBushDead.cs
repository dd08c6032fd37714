/*
 * Draws a dead bush as two crossing planes that reach well past the block, each drawn from both
 * sides, and turns it through numbered rotations. createVertices fixes eight box corners, and
 * renderFull joins opposite edges of the box into the two planes. GetRotation, Rotate and RotateY
 * agree on which number means which heading.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BlockShapeBushDead : BlockShapeBillboardRotatedAbstract
{
	private const float height = 0.9f;

	private const float depth = 0.2f;

	public BlockShapeBushDead()
	{
	}

	protected override void createVertices()
	{
		// Corners 0-3 lie at z -0.5 and corners 4-7 at z 1.5; the box spans x -0.2 to 1.2 and y
		// about -0.9 to 1.9.
		this.vertices = new Vector3[]
		{
			new Vector3(-0.2f, -0.9f, -0.5f),
			new Vector3(-0.2f, 1.9f, -0.5f),
			new Vector3(1.2f, 1.91f, -0.5f),
			new Vector3(1.2f, -0.89f, -0.5f),
			new Vector3(-0.2f, -0.9f, 1.5f),
			new Vector3(-0.2f, 1.9f, 1.5f),
			new Vector3(1.2f, 1.91f, 1.5f),
			new Vector3(1.2f, -0.89f, 1.5f)
		};
	}

	/// <summary>
	/// Rotations 1-4 and 6-9 first turn the bush 270 degrees about Z, then about Y. Rotations 1-4
	/// turn by 0, 180, 270 and 90 degrees, and 6-9 by 135, 45, 315 and 225. Rotations 0, 5 and any
	/// other value return identity.
	/// </summary>
	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		Quaternion quaternion = Quaternion.identity;
		switch (_blockValue.rotation)
		{
		case 1:
			quaternion = Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 2:
			quaternion = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 3:
			quaternion = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 4:
			quaternion = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 6:
			quaternion = Quaternion.AngleAxis(135f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 7:
			quaternion = Quaternion.AngleAxis(45f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 8:
			quaternion = Quaternion.AngleAxis(315f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		case 9:
			quaternion = Quaternion.AngleAxis(225f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
			break;
		}
		return quaternion;
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		byte addSun = _lightingAround[LightingAround.Pos.Middle].sun;
		byte addBlock = _lightingAround[LightingAround.Pos.Middle].block;
		Vector3[] array = this.rotateVertices(this.vertices, _drawPos, _blockValue);
		MeshBuilder meshDescription = _meshes[(int)this.meshIndex];
		// Each plane runs between opposite box edges (edge 0-1 to edge 6-7, and edge 3-2 to edge
		// 4-5). Each is added twice with the corner order reversed, so it shows from both sides.
		meshDescription.AddXQuad(array[7], array[0], array[1], array[6], _blockValue, MeshBuilder.TextureAtlas, BlockFace.Top, addSun, addBlock, this.meshIndex);
		meshDescription.AddXQuad(array[0], array[7], array[6], array[1], _blockValue, MeshBuilder.TextureAtlas, BlockFace.Top, addSun, addBlock, this.meshIndex);
		meshDescription.AddXQuad(array[3], array[4], array[5], array[2], _blockValue, MeshBuilder.TextureAtlas, BlockFace.Top, addSun, addBlock, this.meshIndex);
		meshDescription.AddXQuad(array[4], array[3], array[2], array[5], _blockValue, MeshBuilder.TextureAtlas, BlockFace.Top, addSun, addBlock, this.meshIndex);
	}

	/// <summary>
	/// Cycles through 1 to 9 with wrapping, so 9 stepped right becomes 1. The cycle passes through
	/// 5, which GetRotation leaves unrotated.
	/// </summary>
	public override byte Rotate(bool _bLeft, int _rotation)
	{
		_rotation += (_bLeft ? -1 : 1);
		if (_rotation > 9)
		{
			_rotation = 1;
		}
		if (_rotation < 1)
		{
			_rotation = 9;
		}
		return (byte)_rotation;
	}

	/// <summary>
	/// Keeps the bush in its group and shifts its Y turn by 90 degrees. Right adds 90 (1 at 0
	/// degrees becomes 4 at 90; 6 at 135 becomes 9 at 225) and left subtracts 90. Values outside
	/// 1-4 and 6-9 come back unchanged.
	/// </summary>
	public override BlockValue RotateY(bool _bLeft, BlockValue _blockValue)
	{
		byte rotation = _blockValue.rotation;
		switch (rotation)
		{
		case 1:
			rotation = (byte)(_bLeft ? 3 : 4);
			break;
		case 2:
			rotation = (byte)(_bLeft ? 4 : 3);
			break;
		case 3:
			rotation = (byte)(_bLeft ? 2 : 1);
			break;
		case 4:
			rotation = (byte)(_bLeft ? 1 : 2);
			break;
		case 6:
			rotation = (byte)(_bLeft ? 7 : 9);
			break;
		case 7:
			rotation = (byte)(_bLeft ? 8 : 6);
			break;
		case 8:
			rotation = (byte)(_bLeft ? 9 : 7);
			break;
		case 9:
			rotation = (byte)(_bLeft ? 6 : 8);
			break;
		}
		_blockValue.rotation = rotation;
		return _blockValue;
	}
}
