using UnityEngine;

/// <summary>
/// The box drawn round something in the world, such as the level's border.
/// </summary>
public class SelectionBox : MonoBehaviour
{
}
