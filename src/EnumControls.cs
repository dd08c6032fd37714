/// <summary>
/// Input controls numbered from Forward (0), with Belt1 to Belt8 taking 23 to 30 in slot order.
/// </summary>
public enum EnumControls
{
	Forward,
	Back,
	Left,
	Right,
	Run,
	Jump,
	Crouch,
	ToggleCrouch,
	Activate,
	Drop,
	Inventory,
	Reload,
	Map,
	Chat,
	Creative,
	God,
	FreeCameraMove,
	Console,
	Scoreboard,
	Primary,
	Secondary,
	ToggleFlashlight,
	PushToTalk,
	Belt1,
	Belt2,
	Belt3,
	Belt4,
	Belt5,
	Belt6,
	Belt7,
	Belt8
}
