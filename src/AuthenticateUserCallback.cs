/// <summary>
/// Callback reporting, for a named player, whether that player may play.
/// </summary>
public delegate void AuthenticateUserCallback(string _playername, bool _bAllowedToPlay);
