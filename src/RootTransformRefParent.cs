/*
 * Sets RootTransform to the topmost ancestor of this transform, or to the transform itself when it
 * has no parent, by walking parents recursively.
 */
using UnityEngine;
public class RootTransformRefParent : RootTransformRef
{
	protected void Awake()
	{
        if ( transform.parent != null )
            RootTransform = getRootTransform( transform.parent );
        else
		RootTransform = transform;
	}
    private Transform getRootTransform( Transform par )
    {
        if ( par.parent != null )
            return getRootTransform( par.parent );
        else
            return par;
    }
}
