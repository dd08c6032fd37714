/// <summary>
/// Reports a login result as a player name, a success flag and a message.
/// </summary>
public delegate void LoginUserCallback(string _playername, bool _bLoginSuccessfull, string _msg);
