/*
 * On Awake, sets the attached animation to loop and to advance in step with physics.
 * clsurgentnodes groups serializable arrays of transforms by body region: spine, head, both arms
 * and both legs.
 */
using UnityEngine;

public class clsurgent : MonoBehaviour
{
	/// <summary>
	/// Set up inline, so a new component starts out with a nodes object.
	/// </summary>
	public clsurgentnodes vargamnodes = new clsurgentnodes();
	
	public clsurgent()
	{
	}
	
	
	void Awake()
	{
        animation.wrapMode = WrapMode.Loop;
        animation.animatePhysics = true;
	}
	
	
	public void metcollsionentered(Transform varpbodypart)
	{
	}
	
	
	public void metcollidertriggered(Transform varpbodypart)
	{
	}
}

[System.Serializable]
public class clsurgentnodes
{
	public Transform[] vargamspine;
	public Transform[] vargamhead;
	public Transform[] vargamarmleft;
	public Transform[] vargamarmright;
	public Transform[] vargamlegleft;
	public Transform[] vargamlegright;
}
