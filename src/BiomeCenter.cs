/*
 * Holds one public Unity Vector2 point, which the empty constructor leaves at zero.
 */
using UnityEngine;

public class BiomeCenter
{
    public Vector2 Point;

    public BiomeCenter()
    {
    }
}
