using UnityEngine;

/// <summary>
/// Unity finds Start and Update by name, so protected access still gets them called.
/// </summary>
public class RotatingText : MonoBehaviour {

    // Use this for initialization
    protected void Start () {
	
	}
	
	// Update is called once per frame
	protected void Update () {
	
	}
}
