using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A player's saved state: where it stands and where it looks, what its bag and belt hold, its health and stamina, its
// spawn points (its beds) and the one selected, its map marker and the equipment it wears, its deaths, kills and score,
// where its dropped backpack lies and the recipes it knows.
public class PlayerDataFile
{
	public const string EXT = "plr";
	public Vector3 pos;
	public Vector3 rot;
	public InventoryField[] bag = new InventoryField[0];
	public InventoryField[] belt = new InventoryField[0];
	public float health;
	public float stamina;
	public SpawnPointList spawnPoints = new SpawnPointList();
	public int selectedSpawnPointKey;
	public Vector3i markerPosition;
	public Equipment equipment = new Equipment(null);
	public int died;
	public int killedZombies;
	public int killedPlayers;
	public int score;
	public Vector3i droppedBackpackPosition;
	public List<string> knownRecipes = new List<string>();

	public void FromPlayer(EntityPlayer _player)
	{
		this.pos = _player.position;
		this.rot = _player.rotation;
		this.bag = InventoryField.Clone(_player.bag.GetSlots());
		this.belt = _player.inventory.CloneItemStack();
		this.health = _player.Stats.Health.Value;
		this.stamina = _player.Stats.Stamina.Value;
		this.spawnPoints.Set(_player.SpawnPoints);
		this.selectedSpawnPointKey = _player.selectedSpawnPointKey;
		this.markerPosition = _player.markerPosition;
		this.equipment = _player.equipment.CloneForSerialize();
		this.died = _player.Died;
		this.killedZombies = _player.KilledZombies;
		this.killedPlayers = _player.KilledPlayers;
		this.score = _player.Score;
		if (_player is EntityPlayerLocal)
		{
			this.droppedBackpackPosition = ((EntityPlayerLocal)_player).GetDroppedBackpackPosition();
			this.knownRecipes = new List<string>(CraftingManager.AlreadyCraftedList);
		}
	}

	// Gives the player what it carried and wore, its health and stamina, its beds and marker, its deaths, kills and score
	// and its dropped backpack back; the beds, the marker and the backpack are on the map (and compass) again.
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
		_player.SpawnPoints.Set(this.spawnPoints);
		_player.selectedSpawnPointKey = this.selectedSpawnPointKey;
		_player.markerPosition = this.markerPosition;
		_player.equipment.Apply(this.equipment);
		for (int i = 0; i < this.spawnPoints.Count; i++)
		{
			_player.world.objectsOnMap.Add(new MapObject(EnumMapObjectType.SleepingBag, this.spawnPoints[i].ToVector3(), _player.entityId, null, false));
		}
		if (!this.markerPosition.Equals(Vector3i.zero))
		{
			_player.world.objectsOnMap.Add(new MapObjectMarker(this.markerPosition.ToVector3(), _player.entityId));
		}
		_player.Died = this.died;
		_player.KilledZombies = this.killedZombies;
		_player.KilledPlayers = this.killedPlayers;
		_player.Score = this.score;
		if (_player is EntityPlayerLocal && !this.droppedBackpackPosition.Equals(Vector3i.zero))
		{
			((EntityPlayerLocal)_player).SetDroppedBackpackPosition(this.droppedBackpackPosition);
			_player.world.objectsOnMap.Add(new MapObjectBackpack(this.droppedBackpackPosition.ToVector3(), this.droppedBackpackPosition.GetHashCode()));
		}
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
		this.spawnPoints.Read(_br);
		this.selectedSpawnPointKey = _br.ReadInt32();
		this.markerPosition = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.equipment = Equipment.Read(_br);
		this.died = _br.ReadInt32();
		this.killedZombies = _br.ReadInt32();
		this.killedPlayers = _br.ReadInt32();
		this.score = _br.ReadInt32();
		this.droppedBackpackPosition = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		this.knownRecipes = new List<string>(new string[_br.ReadInt32()]);
		for (int i = 0; i < this.knownRecipes.Count; i++)
		{
			this.knownRecipes[i] = _br.ReadString();
		}
	}

	public void Write(BinaryWriter _bw)
	{
		VectorIO.Write(_bw, this.pos);
		VectorIO.Write(_bw, this.rot);
		PlayerDataFile.writeSlots(_bw, this.bag);
		PlayerDataFile.writeSlots(_bw, this.belt);
		_bw.Write(this.health);
		_bw.Write(this.stamina);
		this.spawnPoints.Write(_bw);
		_bw.Write(this.selectedSpawnPointKey);
		_bw.Write(this.markerPosition.x);
		_bw.Write(this.markerPosition.y);
		_bw.Write(this.markerPosition.z);
		this.equipment.Write(_bw);
		_bw.Write(this.died);
		_bw.Write(this.killedZombies);
		_bw.Write(this.killedPlayers);
		_bw.Write(this.score);
		_bw.Write(this.droppedBackpackPosition.x);
		_bw.Write(this.droppedBackpackPosition.y);
		_bw.Write(this.droppedBackpackPosition.z);
		_bw.Write(this.knownRecipes.Count);
		for (int i = 0; i < this.knownRecipes.Count; i++)
		{
			_bw.Write(this.knownRecipes[i]);
		}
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
