/// <summary>
/// The player this game is played by: it is told its stealth state and horde warnings.
/// </summary>
public class EntityPlayerLocal : EntityPlayer
{
	public void HandleHordeEvent(AIDirector.HordeEvent _event)
	{
		Log.Out("Horde event near the player: " + _event);
	}

	public AIDirector.StealthState StealthState;

	public AIDirector.StealthReason StealthReason;
}
