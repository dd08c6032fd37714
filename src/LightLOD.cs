using UnityEngine;

// The light of a block's model, switched on and off with the block.
public class LightLOD : MonoBehaviour
{
	public bool bSwitchedOn = true;

	public void SwitchOnOff(bool _bOn)
	{
		this.bSwitchedOn = _bOn;
	}
}
