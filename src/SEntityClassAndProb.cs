/*
 * Pairs an entity class id with a float probability.
 */
using UnityEngine;

public struct SEntityClassAndProb
{
    public int entityClassId;

    public float prob;
}
