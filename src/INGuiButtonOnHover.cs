/*
 * Receives a button transform and whether the pointer is over it.
 */
using UnityEngine;

public interface INGuiButtonOnHover
{
    void NGuiButtonOnHover(Transform _t, bool _isOver);
}
