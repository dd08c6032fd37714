/*
 * Spawns a copy of vargamragdoll at this object's position and rotation, then copies the pose onto
 * it recursively. Each child of the copy takes its position and rotation from the child of the
 * source that has the same name.
 */
using UnityEngine;

public class clsragdollifyfree : MonoBehaviour
{
	public Transform vargamragdoll;
	
	public clsragdollifyfree()
	{
	}
	
	void CopyTransforms(Transform source, Transform target)
	{
		target.position = source.position;
		target.rotation = source.rotation;
		foreach(Transform child in target)
		{
			// Find with a plain name searches only direct children, so bones with no match keep
			// the prefab pose.
			Transform match = source.Find(child.name);
			if((bool)match)
			{
				CopyTransforms(match, child);
			}
		}
		
	}
	
	public void metgoragdoll()
	{
		Transform ragdoll = (Transform)Instantiate(vargamragdoll, transform.position, transform.rotation);
		CopyTransforms(transform, ragdoll);
	}
}
