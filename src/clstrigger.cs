/*
 * When a collider named "bumper" enters, calls metgodriven on this object's clskinetify, if it has
 * one.
 */
using UnityEngine;

public class clstrigger : MonoBehaviour
{
	public clstrigger()
	{
	}
	
	void OnTriggerEnter(Collider varppart)
	{
		if(varppart.name == "bumper") 
		{
			clskinetify kinetify = base.gameObject.GetComponent<clskinetify>();
			if(kinetify != null)
			{
				kinetify.metgodriven();
			}
		}
	}
}
