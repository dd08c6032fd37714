/*
 * Receives the transform of the button that was clicked.
 */
using UnityEngine;

public interface INGuiButtonOnClick
{
    void NGuiButtonOnClick(Transform _t);
}
