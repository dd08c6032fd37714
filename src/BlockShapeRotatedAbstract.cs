using UnityEngine;

// A shape built from its own vertices (createVertices) and collision boxes (createBoundingBoxes), turned about the
// cell's centre by the block's rotation (GetRotation after rotDefault) and moved by GetRotationOffset and vecOffset.
// It has no faces of its own, so the chunk mesher draws it whole as a decoration.
public abstract class BlockShapeRotatedAbstract : BlockShape
{
	private static readonly Vector3 centre = new Vector3(0.5f, 0.5f, 0.5f);

	protected Vector3[] vertices;

	public Vector3 vecOffset;

	public Quaternion rotDefault = Quaternion.identity;

	public bool cullBackFaces;

	public bool castsShadow;

	public bool attachOnSolidFaceOnly;

	public bool outerEdgesOnly;

	public byte rotBeforePlacement;

	public byte maxDensity;

	public int attackBlockOnHit;

	public BlockShapeRotatedAbstract()
	{
		this.createVertices();
		this.createBoundingBoxes();
	}

	protected abstract void createVertices();

	// One box round all the vertices.
	protected virtual void createBoundingBoxes()
	{
		if (this.vertices == null || this.vertices.Length == 0)
		{
			this.boundsArr = new Bounds[0];
			return;
		}
		Bounds bounds = BlockShapeRotatedAbstract.span(this.vertices[0], this.vertices[0]);
		for (int i = 1; i < this.vertices.Length; i++)
		{
			bounds = BlockShapeRotatedAbstract.span(BlockShapeRotatedAbstract.span(bounds.min, this.vertices[i]).min, BlockShapeRotatedAbstract.span(bounds.max, this.vertices[i]).max);
		}
		this.boundsArr = new Bounds[] { bounds };
	}

	public override bool IsRenderDecoration()
	{
		return true;
	}

	public virtual Vector3 GetRotationOffset(BlockValue _blockValue)
	{
		return Vector3.zero;
	}

	public virtual Quaternion GetPreviewRotation()
	{
		return Quaternion.identity;
	}

	public virtual Vector3 GetPreviewPosition()
	{
		return Vector3.zero;
	}

	// The rotation value of the block's mirror image; shapes that do not tell keep it.
	public virtual BlockValue MirrorY(bool _bAlongZ, BlockValue _blockValue)
	{
		return _blockValue;
	}

	// The box with corners _a and _b.
	private static Bounds span(Vector3 _a, Vector3 _b)
	{
		return BoundsUtils.FromMinMax(Mathf.Min(_a.x, _b.x), Mathf.Min(_a.y, _b.y), Mathf.Min(_a.z, _b.z), Mathf.Max(_a.x, _b.x), Mathf.Max(_a.y, _b.y), Mathf.Max(_a.z, _b.z));
	}

	private Vector3 turn(Vector3 _v, Quaternion _rotation, Vector3 _offset)
	{
		return _rotation * (_v - BlockShapeRotatedAbstract.centre) + BlockShapeRotatedAbstract.centre + _offset;
	}

	// The vertices turned as the block is and placed at _drawPos.
	protected Vector3[] rotateVertices(Vector3[] _vertices, Vector3 _drawPos, BlockValue _blockValue)
	{
		Quaternion rotation = this.GetRotation(_blockValue) * this.rotDefault;
		Vector3 offset = _drawPos + this.GetRotationOffset(_blockValue) + this.vecOffset;
		Vector3[] array = new Vector3[_vertices.Length];
		for (int i = 0; i < _vertices.Length; i++)
		{
			array[i] = this.turn(_vertices[i], rotation, offset);
		}
		return array;
	}

	public override Bounds[] GetBounds(BlockValue _blockValue)
	{
		Quaternion rotation = this.GetRotation(_blockValue) * this.rotDefault;
		Vector3 offset = this.GetRotationOffset(_blockValue) + this.vecOffset;
		Bounds[] array = new Bounds[this.boundsArr.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = BlockShapeRotatedAbstract.span(this.turn(this.boundsArr[i].min, rotation, offset), this.turn(this.boundsArr[i].max, rotation, offset));
		}
		return array;
	}
}
