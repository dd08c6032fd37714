/*
 * Adds nothing to EModelBase beyond an empty public constructor.
 */
using UnityEngine;

public class EModelCustom : EModelBase
{
    public EModelCustom()
    {
    }
}
