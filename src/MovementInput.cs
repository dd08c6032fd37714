/// <summary>
/// The movement a player's controls ask for in one frame.
/// </summary>
public class MovementInput
{
}
