// Stand-in for the UI plug-in: TweenAlpha, which fades its widget in and out while it is on; nothing is drawn.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
}
