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

	// Still being placed into the world.
	public bool m_bSpawned;

	public AIDirector.StealthReason StealthReason;

	// Where the backpack with what the player dropped at its death lies, zero for none.
	private Vector3i droppedBackpackPosition;

	public Vector3i GetDroppedBackpackPosition()
	{
		return this.droppedBackpackPosition;
	}

	public void SetDroppedBackpackPosition(Vector3i _pos)
	{
		this.droppedBackpackPosition = _pos;
	}
}
