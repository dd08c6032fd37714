/*
 * Exposes the game object of the last instance to awaken through a static field.
 */
using UnityEngine;

public class NGuiHUDRoot : MonoBehaviour
{
	public static GameObject go;
	protected void Awake()
	{
		go = base.gameObject;
	}
}
