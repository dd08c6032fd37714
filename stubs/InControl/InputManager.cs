// Stand-in for the input-device plug-in: the game only imports its namespace; no device is attached.
namespace InControl
{
	public static class InputManager
	{
	}
}
