using UnityEngine;

/// <summary>
/// The scene's list of chunk mesh kinds, set in the inspector; WorldStaticData takes them over as MeshDescription.meshes.
/// </summary>
public class MeshDescriptionCollection : MonoBehaviour
{
	public MeshDescription[] meshes;
}
