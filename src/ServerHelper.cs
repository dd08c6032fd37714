/*
 * Hides an object by disabling every Renderer on it and its children.
 */
using UnityEngine;

public static class ServerHelper
{
	public static void SetupForServer(GameObject obj)
	{
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers)
		{
			rend.enabled = false;
		}
	}
}
