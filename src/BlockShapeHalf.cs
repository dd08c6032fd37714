/*
 * Describes a box by eight corner vertices, turns it by the block's rotation value and draws it as
 * six lit quads. GetRotation turns the box (rotation & 3) quarters about the vertical axis, after
 * a half turn about z for values 4-7. Rotate steps through 0-7 and wraps at both ends. renderFull
 * places the vertices through rotateVertices and takes each side's light from the neighbour that
 * side faces once turned.
 */
using UnityEngine;

// A slab half a block high, or any box of eight corners laid out as BlockShapeCube.Cube; rotations 0-3 turn it on
// the floor, 4-7 the same on the ceiling.
public class BlockShapeHalf : BlockShapeRotatedAbstract
{
	protected override void createVertices()
	{
		this.vertices = new Vector3[]
		{
			new Vector3(0f, 0f, 0f),
			new Vector3(0f, 0.5f, 0f),
			new Vector3(1f, 0.5f, 0f),
			new Vector3(1f, 0f, 0f),
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 0.5f, 1f),
			new Vector3(1f, 0.5f, 1f),
			new Vector3(1f, 0f, 1f)
		};
	}

	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		int rotation = _blockValue.rotation;
		// The 4-bit rotation field can hold 8-15; those values leave the box unturned.
		if (rotation > 7)
		{
			return Quaternion.identity;
		}
		Quaternion quaternion = Quaternion.AngleAxis(90 * (rotation & 3), Vector3.up);
		// Example: rotation 6 first flips the slab with the half turn about forward, then turns it
		// 180 degrees about up, since 6 & 3 = 2.
		return (rotation < 4) ? quaternion : (quaternion * Quaternion.AngleAxis(180f, Vector3.forward));
	}

	public override byte Rotate(bool _bLeft, int _rotation)
	{
		_rotation += (_bLeft ? -1 : 1);
		// Right from 7 wraps to 0 and left from 0 wraps to 7; an input above 7 also resets to 0 in
		// either direction, since 10 steps to 11 or 9.
		if (_rotation > 7)
		{
			_rotation = 0;
		}
		if (_rotation < 0)
		{
			_rotation = 7;
		}
		return (byte)_rotation;
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return true;
	}

	// The box's six sides, each with its side's texture and the light it faces.
	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		Vector3[] array = this.rotateVertices(this.vertices, _drawPos, _blockValue);
		MeshBuilder meshBuilder = _meshes[this.meshIndex];
		byte rotation = _blockValue.rotation;
		// The light helpers turn each side's direction by the block's rotation. For rotation 4 the
		// Top quad faces down, so it gets the light below with the bottom shading factor.
		meshBuilder.AddFace(array[2], array[1], array[0], array[3], _blockValue, BlockFace.South, this.lightSouth(rotation, _lightingAround), this.meshIndex);
		meshBuilder.AddFace(array[5], array[6], array[7], array[4], _blockValue, BlockFace.North, this.lightNorth(rotation, _lightingAround), this.meshIndex);
		meshBuilder.AddFace(array[6], array[5], array[1], array[2], _blockValue, BlockFace.Top, this.lightTop(rotation, _lightingAround), this.meshIndex);
		meshBuilder.AddFace(array[4], array[7], array[3], array[0], _blockValue, BlockFace.Bottom, this.lightBottom(rotation, _lightingAround), this.meshIndex);
		meshBuilder.AddFace(array[6], array[2], array[3], array[7], _blockValue, BlockFace.East, this.lightEast(rotation, _lightingAround), this.meshIndex);
		meshBuilder.AddFace(array[1], array[5], array[4], array[0], _blockValue, BlockFace.West, this.lightWest(rotation, _lightingAround), this.meshIndex);
	}
}
