/// <summary>
/// Tells a listener which game preference changed.
/// </summary>
public interface IGamePrefsChangedListener
{
    void OnGamePrefChanged(EnumGamePrefs _enum);
}
