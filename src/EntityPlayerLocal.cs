using UnityEngine;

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

	// Whether the camera looks from the player's eyes.
	public bool bFirstPersonView = true;

	/// <summary>
	/// Switches between looking from the eyes and from behind the player.
	/// </summary>
	public void SwitchFirstPersonView(bool _bLerpPosition)
	{
		this.bFirstPersonView = !this.bFirstPersonView;
	}

	/// <summary>
	/// The player's part of the HUD, drawn in the GUI pass: the crosshair in the middle of the screen.
	/// </summary>
	public void OnHUD(GUIInGame _gui)
	{
		if (_gui.CrosshairTexture != null)
		{
			GUI.DrawTexture(new Rect((float)((Screen.width - _gui.CrosshairTexture.width) / 2), (float)((Screen.height - _gui.CrosshairTexture.height) / 2), (float)_gui.CrosshairTexture.width, (float)_gui.CrosshairTexture.height), _gui.CrosshairTexture);
		}
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		if (BiomeGrid.Instance != null)
		{
			float intensity;
			this.biomeStandingOn = BiomeGrid.Instance.GetBiomeAt((int)this.position.x, (int)this.position.z, out intensity);
		}
	}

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
