using UnityEngine;

/// <summary>
/// One supply drop: a crate comes down from high above the living players' middle.
/// </summary>
public class AIAirDrop
{
	public const float kDropHeight = 100f;

	public AIAirDrop(AIDirector _director, World _world, EntityPlayer[] _players)
	{
		this.director = _director;
		this.players = _players;
	}

	/// <summary>
	/// Drops the crate; true once the drop is done.
	/// </summary>
	public bool Tick(float _dt)
	{
		Vector3 center = Vector3.zero;
		for (int i = 0; i < this.players.Length; i++)
		{
			center += this.players[i].GetPosition();
		}
		center /= this.players.Length;
		this.director.SpawnSupplyCrate(center + new Vector3(0f, AIAirDrop.kDropHeight, 0f));
		return true;
	}

	private AIDirector director;

	private EntityPlayer[] players;
}
