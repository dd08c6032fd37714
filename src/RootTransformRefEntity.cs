using UnityEngine;

/// <summary>
/// This class works like "RootTransformRef.cs" but finds the root transform 
/// by checking whether a parent has an Entity2 attached
/// </summary>
public class RootTransformRefEntity : RootTransformRef {
	
	public RootTransformRefEntity()
	{
		
	}
	
    protected void Start()
    {
    	// A RootTransform set before Start, for example by AttachCollider, is kept and no search
    	// runs.
    	if (RootTransform == null)
    		findRootTransform(transform.parent);
    }
    
    /// <summary>
    /// Walks up the ancestors. If none has an Entity2, RootTransform stays null.
    /// </summary>
    private void findRootTransform(Transform _parent)
    {
        Entity2 entity = _parent.GetComponent<Entity2>();

        if (entity != null)
        {
            RootTransform = _parent;
        }
        else if (_parent.parent != null)
        {
            findRootTransform(_parent.parent);
        }
    }
}
