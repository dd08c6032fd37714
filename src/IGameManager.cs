/// <summary>
/// The game manager as the items in the world know it.
/// </summary>
public interface IGameManager
{
}
