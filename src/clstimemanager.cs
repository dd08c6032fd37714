/*
 * On Awake, sets a 0.01 s physics step and stops layers 2 and 0 from colliding.
 */
using UnityEngine;

public class clstimemanager : MonoBehaviour 
{
	public clstimemanager()
	{
	}
	
	
	void Awake()
	{
		Time.fixedDeltaTime = 0.010f;
		Physics.minPenetrationForPenalty = 0.01f;
		Physics.IgnoreLayerCollision(2,0);
	}
	
}
