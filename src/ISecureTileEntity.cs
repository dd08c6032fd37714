/// <summary>
/// A lockable tile entity with an owner, allowed users and a password; the password check also
/// reports, through an out flag, whether something changed.
/// </summary>
public interface ISecureTileEntity
{
    int GetEntityID();

    bool IsLocked();

    void SetLocked(bool _isLocked);

    void SetOwner(string _steamID);

    string GetOwner();

    bool IsUserAllowed(string _steamID);

    bool IsOwner(string _steamID);

    bool HasPassword();

    bool CheckPassword(string _password, string _steamID, out bool changed);
}
