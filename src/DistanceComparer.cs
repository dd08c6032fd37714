using System.Collections.Generic;

/// <summary>
/// Orders entities by squared distance to the entity passed to the constructor, nearest first.
/// </summary>
public class DistanceComparer : IComparer<Entity2>
{
    private Entity2 theTargetedEntity;
    
	public DistanceComparer(SeekTargetTask _eai, Entity2 _entity)
	{
		this.theTargetedEntity = _entity;
	}
	
	//sorting by the distance to theTargetedEntity, so the closer target comes first
	//(comparing 2 elements from the targetList with each other)
    private int compareDistance(Entity2 _obj1, Entity2 _obj2)
	{
        //comparing the distance between _obj and theTargetedEntity
        float distanceObj1ToTarget = theTargetedEntity.GetDistanceSq(_obj1);
        float distanceObj2ToTarget = theTargetedEntity.GetDistanceSq(_obj2);

        //_obj1 is closer
        if (distanceObj1ToTarget < distanceObj2ToTarget)
        {
            return -1;
        }

        //both are equally far away
        if (distanceObj1ToTarget <= distanceObj2ToTarget)
        {
            return 0;
        }

        //_obj2 is closer
        return 1;
    }

    public int Compare(Entity2 _obj1, Entity2 _obj2)
    {
        return compareDistance(_obj1, _obj2);
    }
	
}
