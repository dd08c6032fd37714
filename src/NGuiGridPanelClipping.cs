/*
 * Carries an inspector-set content height and runs no behaviour of its own.
 */
using UnityEngine;

public class NGuiGridPanelClipping : MonoBehaviour
{
	public float ContentHeight;

	protected void Awake()
	{
	}
}
