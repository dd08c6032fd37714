/// <summary>
/// DistanceComparer under its short name: orders entities nearest first to the entity given.
/// </summary>
public class cl007e : DistanceComparer
{
	public cl007e(SeekTargetTask _eai, Entity2 _entity) : base(_eai, _entity)
	{
	}
}
