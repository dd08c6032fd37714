using UnityEngine;

/// <summary>
/// An enemy the AI director steers: it investigates the markers and places the director gives it.
/// </summary>
public class Zombie : EntityAlive
{
	public void SetInvestigatePosition(Vector3 _pos, int _ticks)
	{
		this.InvestigatePosition = _pos;
		this.InvestigateTicks = _ticks;
	}

	/// <summary>
	/// Goes to look where the marker points; a null marker ends the investigation.
	/// </summary>
	public void DirectorCommandInvestigateMarker(AIDirector.IMarker _marker)
	{
		this.CurrentDirectorMarker = _marker;
		if (_marker != null)
		{
			this.SetInvestigatePosition(_marker.TargetPosition, (int)(_marker.TimeToLive * 20f));
		}
		else
		{
			this.InvestigateTicks = 0;
		}
	}

	public AIDirector.IMarker CurrentDirectorMarker;

	public bool IsHordeZombie;

	public Vector3 InvestigatePosition;

	public int InvestigateTicks;
}
