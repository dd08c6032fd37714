public enum EnumControls
{
	/// <summary>
	/// Values count up from 0 in declared order; inserting an entry shifts every later value.
	/// </summary>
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
	PushToTalk
}
