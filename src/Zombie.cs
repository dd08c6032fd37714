using UnityEngine;

/// <summary>
/// An enemy the AI director steers: it investigates the markers and places the director gives it.
/// </summary>
public class Zombie : EntityZombie
{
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

	public bool IsHordeZombie;
}
