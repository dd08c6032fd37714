using UnityEngine;

// The model of an entity: whether it shows in first-person view.
public class EModelBase : MonoBehaviour
{
	public bool IsFPV;
}
