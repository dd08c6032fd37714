/*
 * Sets a container block's particle emitter position from its rotation, pushing the emitter toward
 * one side of the cell at height 0.7.
 */
using UnityEngine;

public class DirectionalParticleBlock : BlockContainer
{
    public DirectionalParticleBlock()
    {
    }

    protected override Vector3 getParticleOffset(BlockValue _blockValue)
    {
        // Rotations 0 to 3 sit 0.1 in from one face each, rotation 4 centres the emitter at 0.5 on
        // every axis, and any other rotation gives the cell origin.
        switch (_blockValue.Rotation)
        {
            case 0:
                return new Vector3(0.5f, 0.7f, 0.1f);
            case 1:
                return new Vector3(0.1f, 0.7f, 0.5f);
            case 2:
                return new Vector3(0.5f, 0.7f, 0.9f);
            case 3:
                return new Vector3(0.9f, 0.7f, 0.5f);
            case 4:
                return new Vector3(0.5f, 0.5f, 0.5f);
            default:
                return Vector3.zero;
        }
    }
}
