/// <summary>
/// Firing states of an item action: off, starting or looping.
/// </summary>
public enum ItemActionFiringState
{
    Off,
    Start,
    Loop
}
