/*
 * Picks nearby block-aligned target positions for an entity, either at random in a box around it,
 * biased to one side, or by stepping out along a horizontal direction and settling onto a
 * standable height. The three public Find methods pass a direction vector to FindPosition.
 * FindPosition makes up to ten random tries and returns Vector3.zero when none fits, so
 * Vector3.zero doubles as the failure value. CalcNear and CalcPositionInDirection work on their
 * own and ignore home limits.
 */
using System;
using UnityEngine;

public class EntityPositionFinder
{
	public static Vector3 FindRandomPosition(EntityAlive _entity, int _xzd, int _yd)
	{
		// A zero direction turns off the half-plane test in FindPosition, so any offset in the box
		// can be accepted.
		return EntityPositionFinder.FindPosition(_entity, _xzd, _yd, Vector3.zero);
	}

	/// <summary>
	/// Passes the offset from the entity to _vec as the direction, and FindPosition keeps only
	/// offsets whose XZ dot product with it is not negative.
	/// </summary>
	public static Vector3 FindPositionAwayFrom(EntityAlive _entity, int _xzd, int _yd, Vector3 _vec)
	{
		Vector3 vec2 = _vec - _entity.GetPosition();
		return EntityPositionFinder.FindPosition(_entity, _xzd, _yd, vec2);
	}

	public static Vector3 FindPositionTowards(EntityAlive _entity, int _xzd, int _yd, Vector3 _vec)
	{
		Vector3 vec2 = _vec - _entity.GetPosition();
		return EntityPositionFinder.FindPosition(_entity, _xzd, _yd, vec2);
	}

	public static Vector3 CalcNear(EntityAlive _entity, Vector3 target, int _xzDist, int _yDist)
	{
		System.Random rand = _entity.GetRandom();
		// Next(n) yields 0 to n-1, so each offset lies in [-d, d-1]; with _xzDist 3 that is -3 to
		// 2. A distance of zero gives offset 0, and a negative one throws.
		int num = rand.Next(2 * _xzDist) - _xzDist;
		int num2 = rand.Next(2 * _yDist) - _yDist;
		int num3 = rand.Next(2 * _xzDist) - _xzDist;
		num += GameUtils.FloorToInt(target.x);
		num2 += GameUtils.FloorToInt(target.y);
		num3 += GameUtils.FloorToInt(target.z);
		return new Vector3((float)num, (float)num2, (float)num3);
	}

	public static Vector3 CalcPositionInDirection(Vector3 relativeTo, Vector2 _xzDirNormal, int _xzDist, float randomAngle, World world)
	{
		Vector3 vector = new Vector3(_xzDirNormal.x, 0f, _xzDirNormal.y);
		// Turns the direction about Y by a random angle between -randomAngle/2 and +randomAngle/2
		// degrees, since Random.value lies in [0, 1].
		Quaternion q = Quaternion.Euler(0f, randomAngle * (UnityEngine.Random.value - 0.5f), 0f);
		Matrix4x4 matrix4x = Matrix4x4.TRS(Vector3.zero, q, Vector3.one);
		vector = matrix4x.MultiplyVector(vector);
		float num = (float)_xzDist;
		// Steps back one unit at a time from the full distance until the point falls in a loaded
		// chunk; distance 5 tries 5, 4, 3, 2, 1 and then stops at 0.
		while (num > 0f)
		{
			Chunk chunkFromWorldPos = (Chunk)world.GetChunkFromWorldPos((int)(relativeTo.x + vector.x * num), 0, (int)(relativeTo.z + vector.z * num));
			if (chunkFromWorldPos != null)
			{
				break;
			}
			num -= 1f;
		}
		// When no loaded chunk is found at distance 1 or more, the caller gets Vector3.zero.
		if (num < 1f)
		{
			return Vector3.zero;
		}
		vector = relativeTo + vector * num;
		// Height starts at the reference point's y and is then moved to a standable level below.
		vector.y = relativeTo.y;
		Vector3i blockPos = World.WorldToBlockPos(vector);
		BlockValue block = world.GetBlock(blockPos);
		// If the start block blocks sideways movement, the code climbs to the first free block, or
		// stops at 255. Otherwise it drops through free blocks, so y ends on the lowest free block
		// directly above something solid, never below 0.
		if (Block.BlocksById[block.type].IsMovementBlockedOnSides(block, BlockFaceFlag.None))
		{
			while (blockPos.y < 255)
			{
				blockPos.y++;
				block = world.GetBlock(blockPos);
				Block blockID = Block.BlocksById[block.type];
				vector.y = (float)blockPos.y;
				if (!blockID.IsMovementBlockedOnSides(block, BlockFaceFlag.None))
				{
					break;
				}
			}
		}
		else
		{
			while (blockPos.y >= 1)
			{
				blockPos.y--;
				block = world.GetBlock(blockPos);
				Block i = Block.BlocksById[block.type];
				if (i.IsMovementBlockedOnSides(block, BlockFaceFlag.None))
				{
					break;
				}
				vector.y = (float)blockPos.y;
			}
		}
		return vector;
	}

	private static Vector3 FindPosition(EntityAlive _entity, int _xzd, int _yd, Vector3 _dir)
	{
		System.Random random = _entity.GetRandom();
		bool flag = false;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		bool flag2;
		if (_entity.HasHome())
		{
			// Compares the squared home distance plus 4 with (max home distance + _xzd) squared,
			// for example 225 for max 10 and _xzd 5. Only an entity inside that radius has each
			// candidate held to IsWithinHomeDistance, so one already far from home can roam
			// freely.
			double num4 = _entity.GetHomePosition().GetDistanceSquared(GameUtils.FloorToInt(_entity.position.x), GameUtils.FloorToInt(_entity.position.y), GameUtils.FloorToInt(_entity.position.z)) + 4.0;
			double num8 = (float)_entity.GetMaximumHomeDistance() + (float)_xzd;
			flag2 = (num4 < num8 * num8);
		}
		else
		{
			flag2 = false;
		}
		// Ten tries at most; if all of them fail, the result is Vector3.zero.
		for (int i = 0; i < 10; i++)
		{
			int num5 = random.Next(2 * _xzd) - _xzd;
			int num6 = random.Next(2 * _yd) - _yd;
			int num7 = random.Next(2 * _xzd) - _xzd;
			// A non-negative XZ dot product with _dir keeps the candidate on the side _dir points
			// to; _dir (1,0,0) rejects every negative x offset.
			if (_dir == Vector3.zero || ((double)num5 * (double)_dir.x + (double)num7 * (double)_dir.z >= 0.0))
			{
				num5 += GameUtils.FloorToInt(_entity.position.x);
				num6 += GameUtils.FloorToInt(_entity.position.y);
				num7 += GameUtils.FloorToInt(_entity.position.z);
				if (!flag2 || _entity.IsWithinHomeDistance(num5, num6, num7))
				{
					num = num5;
					num2 = num6;
					num3 = num7;
					flag = true;
					break;
				}
			}
		}
		if (flag)
		{
			return new Vector3((float)num, (float)num2, (float)num3);
		}
		return Vector3.zero;
	}
}
