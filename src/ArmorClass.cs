/*
 * Holds five absorption values and a minimum degradation modifier that defaults to 1.
 */
using UnityEngine;

public class ArmorClass
{
    public float[] Absorbtion;
    public float DegradationModifierMin;

    public ArmorClass()
    {
        Absorbtion = new float[5];
        DegradationModifierMin = 1;
    }
}
