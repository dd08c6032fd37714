using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Every setter calls setModified so that the change gets saved.
/// </summary>
public class TileEntitySecureDoor : TileEntity2, ISecureTileEntity
{
	private const int VER = 1;

    // Device state
    private bool isLocked;                  // Whether the device is locked
    private string ownerId;                 // String key of owner
    private List<string> allowedUsers;      // List of string keys that are allowed to unlock
    private string pwdHash;                 // Hashed password for device
    private bool bUserAccessing;

    // constructor
    public TileEntitySecureDoor(Chunk _chunk) : base(_chunk)
    {
        allowedUsers = new List<string>();
        isLocked = false;
        ownerId = String.Empty;
        pwdHash = String.Empty;
        bUserAccessing = false;
    }

    // Methods
		
	public bool IsLocked()
	{
		return isLocked;
	}

	public void SetLocked(bool _isLocked)
	{
		setModified();
		isLocked = _isLocked;
	}

	public void SetOwner(string _steamID)
	{
		setModified();
        ownerId = _steamID;
	}

    public string GetOwner()
	{
		return ownerId;
	}

    public bool IsUserAllowed(string _steamID)
	{
        // The owner is always allowed, even if not in the list.
        return (allowedUsers.Contains(_steamID) || _steamID == ownerId);
    }

    public bool IsOwner(string _steamID)
    {
        return (_steamID == ownerId);
    }

    /// <summary>
    /// Checks whether a password was set for the device.
    /// </summary>
    /// <returns>(true/false)</returns>
    public bool HasPassword()
    {
        return ((pwdHash != null) && (!pwdHash.IsEmpty()));
    }

    /// <summary>
    /// Checks a device password (and update password if applicable).
    /// </summary>
    /// <param name="_password">Password to check.</param>
    /// <param name="_steamID">Requester steamID.</param>
    /// <param name="changed">true if password was updated, false if not.</param>
    /// <returns>true if password helds, false if not.</returns>
    public bool CheckPassword(string _password, string _steamID, out bool changed)
    {
        changed = false;

        // Check whether owner is updating password
        if (_steamID == ownerId)
        {
            // If password changed...
            if (GameUtils.HashPassword(_password) != pwdHash)
            {
                changed = true;
			    pwdHash = GameUtils.HashPassword(_password);
                // After a change, every non-owner must enter the new password before IsUserAllowed
                // passes again.
                allowedUsers.Clear();   // Reset allowed users (all other users will need to enter new password).
                setModified();
            }
            return true;
        }

        // Check whether user is trying to gain access
        if (GameUtils.HashPassword(_password) == pwdHash)
        {
            // This runs on every correct entry, so an ID can be listed more than once. Contains
            // still finds it.
            allowedUsers.Add(_steamID);
            setModified();
            return true;
        }

        // Wrong password, no access
        return false;
    }

    public override void read(BinaryReader _br)
    {
		// Read base type data
		base.read(_br);

		// Read/check version number
		int ver = _br.ReadInt32();
		// For a version of 0 or less no custom data is read, and the fields keep their current
		// values.
		if (ver > 0)
		{
			bUserAccessing = _br.ReadBoolean();
			isLocked = _br.ReadBoolean();
            ownerId = _br.ReadString();
            int aux = _br.ReadInt32();
            allowedUsers = new List<string>();
            for (int i = 0; i < aux; i++)
            {
                allowedUsers.Add(_br.ReadString());
            }
            pwdHash = _br.ReadString();
        }
    }

    public override void write(BinaryWriter _bw)
    {
		// Write base type data
		base.write(_bw);

        // Write version number
        _bw.Write(VER);

        // Write custom data
		_bw.Write(bUserAccessing);
		// The order must match read(): access flag, lock flag, owner, user count, each user, then
		// hash.
		_bw.Write(isLocked);
        _bw.Write(ownerId);
        _bw.Write(allowedUsers.Count);
        for (int i = 0; i < allowedUsers.Count; i++)
        {
            _bw.Write(allowedUsers[i]);
        }
        _bw.Write(pwdHash);
    }

    public int GetEntityID()
    {
        return entityId;
    }
}
