using UnityEngine;

/// <summary>
/// Where and facing which way a player comes into the world; Undef is none.
/// </summary>
public struct SpawnPosition
{
	public static SpawnPosition Undef = new SpawnPosition(Vector3.zero, 0f);

	public Vector3 position;

	public SpawnPosition(Vector3 _position, float _heading)
	{
		this.position = _position;
	}
}
