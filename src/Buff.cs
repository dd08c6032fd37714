/*
 * Defines the base for effects attached to an EntityAlive: each buff owns a timer, category flags
 * and a lazily created list of stat modifiers that Unlink detaches again. Subclasses register a
 * class id so the static factories can rebuild them, either from a save stream (Read, which
 * resolves modifiers through a file id table) or from a network blob (ReadNetBlob, then
 * NewFromNetBlob). Tick advances the timer and prunes expired modifiers, and Expired simply
 * reflects the timer. Net ids come from one static counter shared by construction and loading.
 */
using System;
using System.IO;
using System.Collections.Generic;

public abstract class Buff
{
	protected Buff()
	{
	}

	/// <summary>
	/// Only reached through the protected constructor, which supplies the next net id; a null timer
	/// becomes the shared BuffTimer.Null, so later Tick and Expired calls need no null checks.
	/// </summary>
	private Buff(EntityAlive entity, BuffTimer timer, EnumBuffCategoryFlags categoryFlags, EnumBuffClassId id, int netId)
	{
		this.entity = entity;
		this.id = netId;
		this.classId = id;
		this.categoryFlags = categoryFlags;
		this.timer = (timer != null) ? timer : BuffTimer.Null;
	}

	/// <summary>
	/// Post-increments nextBuffId, so buffs built one after another get consecutive ids.
	/// </summary>
	protected Buff(EntityAlive entity, BuffTimer timer, EnumBuffCategoryFlags categoryFlags, EnumBuffClassId id) : this(entity, timer, categoryFlags, id, nextBuffId++)
	{
	}

	/// <summary>
	/// Static field initializers run before this body, so both dictionaries already exist when
	/// MultiBuff is registered; Read, NewFromNetBlob and ReadNetBlob can only build class ids
	/// registered here.
	/// </summary>
	static Buff()
	{
		RegisterClass(EnumBuffClassId.MultiBuff, typeof(MultiBuff), typeof(MultiBuff.NetBlob));
	}

	/// <summary>
	/// Registering the same id again overwrites both entries.
	/// </summary>
	private static void RegisterClass(EnumBuffClassId classId, Type buffType, Type netBlobType)
	{
		classIdToType[classId] = buffType;
		classIdToNetBlobType[classId] = netBlobType;
	}

	/// <summary>
	/// Only the Drowning, Disease and Sickness categories have a damage source; any other category
	/// maps to Undef.
	/// </summary>
	public static EnumDamageSourceType CategoryToDamageSource(EnumBuffCategory category)
	{
		switch (category) {
			default:
				return EnumDamageSourceType.Undef;

			case EnumBuffCategory.Drowning:
				return EnumDamageSourceType.Drowning;

			case EnumBuffCategory.Disease:
				return EnumDamageSourceType.Disease;

			case EnumBuffCategory.Sickness:
				return EnumDamageSourceType.Sickness;
		}
	}

	public virtual void Tick(float dt, ulong worldTime)
	{
		this.timer.Tick(dt, worldTime);
		if (this.modifiers != null)
		{
			// The index advances only when the current modifier stays, so removing at i shifts the
			// next one into slot i and nothing is skipped; e.g. [expired, live, expired] ends as
			// [live].
			int i = 0;
			while (i < this.modifiers.Count)
			{
				if (this.modifiers[i].Expired)
				{
					this.modifiers.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
	}

	/// <summary>
	/// Calls Remove on every managed modifier so each one detaches from its stat, then drops the
	/// list; a second call finds null and does nothing.
	/// </summary>
	public virtual void Unlink()
	{
		if (this.modifiers != null)
		{
			for (int i = 0; i < this.modifiers.Count; i++)
			{
				this.modifiers[i].Remove();
			}
			this.modifiers = null;
		}
	}

	/// <summary>
	/// Linear search returning the first modifier whose UID matches, or null when there is no list
	/// or no match; MultiBuff uses it to tell whether a class modifier is still live.
	/// </summary>
	public StatModifier FindModifier(int uid)
	{
		if (this.modifiers != null)
		{
			foreach (var modifier in this.modifiers)
			{
				if (modifier.UID == uid)
				{
					return modifier;
				}
			}
		}
		return null;
	}

	public virtual void OnExpiry()
	{
	}

	/// <summary>
	/// Because the list is created only here, a buff without modifiers keeps it null and Write
	/// records a count of zero.
	/// </summary>
	protected void AddManagedModifier(StatModifier modifier)
	{
		if (this.modifiers == null)
		{
			this.modifiers = new List<StatModifier>();
		}
		this.modifiers.Add(modifier);
	}

	/// <summary>
	/// Unlike the constructors, this does no Null substitution; every caller in MultiBuff passes a
	/// newly built timer.
	/// </summary>
	protected void ReplaceTimer(BuffTimer timer)
	{
		this.timer = timer;
	}

	/// <summary>
	/// Network layout: net id, format version, class id byte, category flags, then the timer;
	/// ReadNetBlob reads the same fields in this order, and subclass overrides append after them.
	/// </summary>
	public virtual void WriteBlob(BinaryWriter stream)
	{
		stream.Write(this.id);
		stream.Write(kBinaryVersion);
		stream.Write((byte)this.classId);
		stream.Write((uint)this.categoryFlags);
		this.timer.Write(stream);
	}

	/// <summary>
	/// Takes every base field from the blob, including the sender's net id, and clears the dirty
	/// flag.
	/// </summary>
	public virtual void ParseBlob(NetBlob blob)
	{
		this.netDirty = false;
		this.classId = blob.BuffClassId;
		this.categoryFlags = blob.BuffCategoryFlags;
		this.id = blob.BuffNetId;
		this.timer = blob.BuffTimer;
	}

	/// <summary>
	/// Unlike WriteBlob, there is no net id, and modifiers are stored only as their FileId values
	/// after a one-byte count, so the count round-trips only up to 255.
	/// </summary>
	public virtual void Write(BinaryWriter stream)
	{
		stream.Write(kBinaryVersion);
		stream.Write((byte)this.classId);
		stream.Write((uint)this.categoryFlags);
		this.timer.Write(stream);
		stream.Write((byte)((this.modifiers != null) ? this.modifiers.Count : 0));
		if (this.modifiers != null)
		{
			foreach (StatModifier modifier in this.modifiers)
			{
				stream.Write(modifier.FileId);
			}
		}
	}

	public virtual void Read(BinaryReader stream, int version, Dictionary<ushort, StatModifier> idTable)
	{
		// Version 1 data has no flags or timer here; a buff made by Activator still has a null
		// timer, so it gets None and the Null timer, which MultiBuff.Read may replace afterwards.
		if (version > 1)
		{
			this.categoryFlags = (EnumBuffCategoryFlags)stream.ReadUInt32();
			this.timer = BuffTimer.Read(stream);
		}
		else if (this.timer == null)
		{
			this.categoryFlags = EnumBuffCategoryFlags.None;
			this.timer = BuffTimer.Null;
		}
		int count = stream.ReadByte();
		if (count > 0)
		{
			this.modifiers = new List<StatModifier>();
			for (int i = 0; i < count; i++)
			{
				// Each id must be a key in idTable; a missing key throws from the dictionary
				// indexer, and a key mapped to null throws NullReferenceException.
				ushort fileId = stream.ReadUInt16();
				StatModifier statModifier = idTable[fileId];
				if (statModifier == null)
				{
					throw new NullReferenceException();
				}
				this.modifiers.Add(statModifier);
			}
		}
		else
		{
			this.modifiers = null;
		}
	}

	/// <summary>
	/// The save layout has no net id, so a loaded buff draws a fresh one from the shared counter,
	/// and NetDirty ends false.
	/// </summary>
	public static Buff Read(BinaryReader stream, Dictionary<ushort, StatModifier> idTable)
	{
		int version = (int)stream.ReadUInt16();
		int num = (int)stream.ReadByte();
		Type type;
		classIdToType.TryGetValue((EnumBuffClassId)num, out type);
		if (type == null)
		{
			throw new Exception("Buff class id " + num + " is invalid.");
		}
		// A null result here means the registered type is not a Buff.
		Buff buff = Activator.CreateInstance(type) as Buff;
		if (buff == null)
		{
			throw new Exception("Failed to create Buff class id " + num + ", no constructors found.");
		}
		buff.id = nextBuffId++;
		buff.Read(stream, version, idTable);
		buff.NetDirty = false;
		return buff;
	}

	/// <summary>
	/// The entity is assigned before ParseBlob, so overrides already see it set.
	/// </summary>
	public static Buff NewFromNetBlob(EntityAlive entity, NetBlob blob)
	{
		Type type;
		classIdToType.TryGetValue(blob.BuffClassId, out type);
		if (type == null)
		{
			throw new Exception("Buff class id " + blob.BuffClassId + " is invalid.");
		}
		Buff buff = Activator.CreateInstance(type) as Buff;
		if (buff == null)
		{
			throw new Exception("Failed to create Buff class id " + blob.BuffClassId + ", no constructors found.");
		}
		buff.entity = entity;
		buff.ParseBlob(blob);
		return buff;
	}

	/// <summary>
	/// Reads the header in WriteBlob's order, builds the blob type registered for the class id,
	/// stores the id and class id on it, and lets the blob read the remaining fields for that
	/// version.
	/// </summary>
	public static NetBlob ReadNetBlob(BinaryReader stream)
	{
		int id = stream.ReadInt32();
		int version = (int)stream.ReadUInt16();
		int num = (int)stream.ReadByte();
		Type type;
		classIdToNetBlobType.TryGetValue((EnumBuffClassId)num, out type);

		if (type == null)
		{
			throw new Exception("Buff.NetBlob class id " + num + " is invalid.");
		}
		NetBlob netBlob = Activator.CreateInstance(type) as NetBlob;
		if (netBlob == null)
		{
			throw new Exception("Failed to create Buff.NetBlob class id " + num + ", no constructors found.");
		}
		netBlob.BuffNetId = id;
		netBlob.BuffClassId = (EnumBuffClassId)num;
		netBlob.Read(stream, version);
		return netBlob;
	}

	public int NetId
	{
		get
		{
			return this.id;
		}
	}

	/// <summary>
	/// Cleared by ParseBlob and by the static Read; MultiBuff.Extend sets it.
	/// </summary>
	public bool NetDirty
	{
		get
		{
			return this.netDirty;
		}
		set
		{
			this.netDirty = value;
		}
	}

	public EnumBuffClassId ClassId
	{
		get
		{
			return this.classId;
		}
	}

	public EnumBuffCategoryFlags CategoryFlags
	{
		get
		{
			return this.categoryFlags;
		}
	}

	public EntityAlive Entity
	{
		get
		{
			return this.entity;
		}
		set
		{
			this.entity = value;
		}
	}

	public bool Expired
	{
		get
		{
			return this.timer.Expired;
		}
	}

	public BuffTimer Timer
	{
		get
		{
			return this.timer;
		}
	}

	public abstract string Name {
		get;
	}

	public abstract string Description {
		get;
	}

	public abstract string Icon {
		get;
	}

	public List<StatModifier> Modifiers
	{
		get
		{
			return this.modifiers;
		}
	}

	/// <summary>
	/// Written as a ushort by Write and WriteBlob and read back as a ushort by Read and
	/// ReadNetBlob.
	/// </summary>
	public const ushort kBinaryVersion = 2;

	private int id;

	private EntityAlive entity;

	private EnumBuffClassId classId;

	private EnumBuffCategoryFlags categoryFlags;

	private List<StatModifier> modifiers;

	private BuffTimer timer;

	private bool netDirty;

	/// <summary>
	/// Shared by all buffs; bumped by the protected constructor and by the static Read.
	/// </summary>
	private static int nextBuffId;

	private static Dictionary<EnumBuffClassId, Type> classIdToType = new Dictionary<EnumBuffClassId, Type>();

	private static Dictionary<EnumBuffClassId, Type> classIdToNetBlobType = new Dictionary<EnumBuffClassId, Type>();

	/// <summary>
	/// Carries a buff's network fields before a live Buff exists; NewFromNetBlob turns it into one.
	/// </summary>
	public abstract class NetBlob
	{
		protected NetBlob()
		{
		}

		/// <summary>
		/// Reads only what follows the header; BuffNetId and BuffClassId are set by ReadNetBlob.
		/// </summary>
		public virtual void Read(BinaryReader stream, int version)
		{
			this.BuffCategoryFlags = (EnumBuffCategoryFlags)stream.ReadUInt32();
			this.BuffTimer = global::BuffTimer.Read(stream);
		}

		public int BuffNetId;

		public EnumBuffClassId BuffClassId;

		public EnumBuffCategoryFlags BuffCategoryFlags;

		public BuffTimer BuffTimer;
	}
}
