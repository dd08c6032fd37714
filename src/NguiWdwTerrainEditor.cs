/*
 * Implements the button click interface with an empty handler, so clicks routed here do nothing.
 */
using UnityEngine;

public class NguiWdwTerrainEditor : MonoBehaviour, INGuiButtonOnClick
{
	public NguiWdwTerrainEditor()
	{
	}

	public void NGuiButtonOnClick(Transform _t)
	{
	}
}
