using System.Collections.Generic;
using System.IO;

// A loot container (its size and loot list from the block) with a lock: its owner, a password, and the users
// the password has let in. Every change goes through setModified, so the chunk saves it.
public class SecureTileEntity2 : TileEntityLootContainer, ISecureTileEntity
{
	private const int VER = 1;

	// A player's own storage rather than loot.
	public bool bPlayerStorage;

	private Vector2i containerSize;

	private bool isLocked;

	private string ownerId = string.Empty;

	private List<string> allowedUsers = new List<string>();

	private string pwdHash = string.Empty;

	public SecureTileEntity2(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.SecureLoot;
	}

	public void SetContainerSize(Vector2i _size)
	{
		this.containerSize = _size;
		this.items = new InventoryField[_size.x * _size.y];
		this.setModified();
	}

	public override Vector2i GetContainerSize()
	{
		return this.containerSize;
	}

	public void SetEmpty()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i].Clear();
		}
		this.bTouched = true;
		this.setModified();
	}

	public int GetEntityID()
	{
		return this.entityId;
	}

	public bool IsLocked()
	{
		return this.isLocked;
	}

	public void SetLocked(bool _isLocked)
	{
		this.isLocked = _isLocked;
		this.setModified();
	}

	public void SetOwner(string _steamID)
	{
		this.ownerId = _steamID;
		this.setModified();
	}

	public string GetOwner()
	{
		return this.ownerId;
	}

	public bool IsUserAllowed(string _steamID)
	{
		return this.allowedUsers.Contains(_steamID) || _steamID == this.ownerId;
	}

	public bool IsOwner(string _steamID)
	{
		return _steamID == this.ownerId;
	}

	public bool HasPassword()
	{
		return this.pwdHash.Length > 0;
	}

	// The owner sets the password (which lets everyone else out again); anyone else who gives it is let in.
	public bool CheckPassword(string _password, string _steamID, out bool changed)
	{
		changed = false;
		string hash = GameUtils.HashPassword(_password);
		if (_steamID == this.ownerId)
		{
			if (hash != this.pwdHash)
			{
				changed = true;
				this.pwdHash = hash;
				this.allowedUsers.Clear();
				this.setModified();
			}
			return true;
		}
		if (this.HasPassword() && hash == this.pwdHash)
		{
			if (!this.allowedUsers.Contains(_steamID))
			{
				this.allowedUsers.Add(_steamID);
				this.setModified();
			}
			return true;
		}
		return false;
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		_br.ReadInt32();
		this.containerSize = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
		this.bPlayerStorage = _br.ReadBoolean();
		this.isLocked = _br.ReadBoolean();
		this.ownerId = _br.ReadString();
		int count = _br.ReadInt32();
		this.allowedUsers = new List<string>();
		for (int j = 0; j < count; j++)
		{
			this.allowedUsers.Add(_br.ReadString());
		}
		this.pwdHash = _br.ReadString();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(SecureTileEntity2.VER);
		_bw.Write(this.containerSize.x);
		_bw.Write(this.containerSize.y);
		_bw.Write(this.bPlayerStorage);
		_bw.Write(this.isLocked);
		_bw.Write(this.ownerId);
		_bw.Write(this.allowedUsers.Count);
		for (int j = 0; j < this.allowedUsers.Count; j++)
		{
			_bw.Write(this.allowedUsers[j]);
		}
		_bw.Write(this.pwdHash);
	}
}
