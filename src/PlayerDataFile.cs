using System.IO;
using UnityEngine;

// A player's saved state: where it stands and where it looks, what its bag and belt hold, its health and stamina.
public class PlayerDataFile
{
	public const string EXT = "plr";
	public Vector3 pos;
	public Vector3 rot;
	public InventoryField[] bag = new InventoryField[0];
	public InventoryField[] belt = new InventoryField[0];
	public float health;
	public float stamina;

	public void FromPlayer(EntityPlayer _player)
	{
		this.pos = _player.position;
		this.rot = _player.rotation;
		this.bag = InventoryField.Clone(_player.bag.GetSlots());
		this.belt = _player.inventory.CloneItemStack();
		this.health = _player.Stats.Health.Value;
		this.stamina = _player.Stats.Stamina.Value;
	}

	// Gives the player what it carried, its health and stamina back.
	public void ToPlayer(EntityPlayer _player)
	{
		InventoryField[] slots = _player.bag.GetSlots();
		for (int i = 0; i < this.bag.Length && i < slots.Length; i++)
		{
			slots[i] = this.bag[i];
		}
		for (int i = 0; i < this.belt.Length && i < _player.inventory.GetItemCount(); i++)
		{
			_player.inventory.SetItem(i, this.belt[i]);
		}
		_player.Stats.Health.Value = this.health;
		_player.Stats.Stamina.Value = this.stamina;
	}

	// _version is the version the data was written by (uint.MaxValue: this one); all versions share this layout.
	public void Read(BinaryReader _br, uint _version)
	{
		this.pos = VectorIO.ReadVector3(_br);
		this.rot = VectorIO.ReadVector3(_br);
		this.bag = PlayerDataFile.readSlots(_br);
		this.belt = PlayerDataFile.readSlots(_br);
		this.health = _br.ReadSingle();
		this.stamina = _br.ReadSingle();
	}

	public void Write(BinaryWriter _bw)
	{
		VectorIO.Write(_bw, this.pos);
		VectorIO.Write(_bw, this.rot);
		PlayerDataFile.writeSlots(_bw, this.bag);
		PlayerDataFile.writeSlots(_bw, this.belt);
		_bw.Write(this.health);
		_bw.Write(this.stamina);
	}

	// Each slot's item and count.
	private static InventoryField[] readSlots(BinaryReader _br)
	{
		InventoryField[] slots = new InventoryField[_br.ReadInt16()];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = new InventoryField(new ItemValue(_br.ReadUInt32()), _br.ReadInt32());
		}
		return slots;
	}

	private static void writeSlots(BinaryWriter _bw, InventoryField[] _slots)
	{
		_bw.Write((short)_slots.Length);
		for (int i = 0; i < _slots.Length; i++)
		{
			_bw.Write(_slots[i].itemValue.rawData);
			_bw.Write(_slots[i].count);
		}
	}
}
