using UnityEngine;

/// <summary>
/// A block shown by a model of its own: where it stands and the model's transform once made.
/// </summary>
public class EntityBlockCreationData
{
	public Vector3i pos;

	public bool bHasTransform;

	public Transform transform;
}
