/// <summary>
/// Tells a listener which game stat changed.
/// </summary>
public interface IGameStatsChangedListener
{
    void OnGameStatChanged(EnumGameStats _enum);
}
