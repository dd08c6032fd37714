using UnityEngine;

/// <summary>
/// This class sets an Refferencepoint, which is automatically child of the object 
/// or can be assigned via Editor. 
/// </summary>

public class RootTransformRef : MonoBehaviour {
	
	//central point of the entitie
    public Transform RootTransform;
	
}
