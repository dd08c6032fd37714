using UnityEngine;

/// <summary>
/// EntityPositionFinder under its short names: CalcNear and CalcPositionInDirection as they are, md0001
/// FindRandomPosition, md0002 FindPositionAwayFrom, md0003 FindPositionTowards.
/// </summary>
public class cl0061 : EntityPositionFinder
{
	public static Vector3 md0001(EntityAlive _entity, int _xzd, int _yd)
	{
		return EntityPositionFinder.FindRandomPosition(_entity, _xzd, _yd);
	}

	public static Vector3 md0002(EntityAlive _entity, int _xzd, int _yd, Vector3 _vec)
	{
		return EntityPositionFinder.FindPositionAwayFrom(_entity, _xzd, _yd, _vec);
	}

	public static Vector3 md0003(EntityAlive _entity, int _xzd, int _yd, Vector3 _vec)
	{
		return EntityPositionFinder.FindPositionTowards(_entity, _xzd, _yd, _vec);
	}
}
