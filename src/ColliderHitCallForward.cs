/*
 * Forwards Unity's character-controller collision callback to the assigned Entity2, and does
 * nothing while Receiver is null.
 */
using UnityEngine;

public class ColliderHitCallForward : MonoBehaviour
{
    public Entity2 Receiver;

    public ColliderHitCallForward()
    {
    }

    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (Receiver != null)
        {
            Receiver.OnControllerColliderHit(hit);
        }
    }
}
