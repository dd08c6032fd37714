/*
 * Base for time-limited changes applied to a Stat: each holds a timer, category flags, a uid
 * matching the class modifier it came from, a stack count, and a FileId used to refer to it in
 * saves. A static registry maps class id bytes to the four concrete types so Read can rebuild
 * them, and Remove detaches the modifier from its stat.
 */
using System;
using System.IO;
using System.Collections.Generic;

public abstract class StatModifier
{
	public StatModifier()
	{
	}

	/// <summary>
	/// A null timer becomes the shared Null timer, and the stack count starts at 1.
	/// </summary>
	public StatModifier(Stat stat, BuffTimer timer, EnumBuffCategoryFlags categories, EnumStatModifierClassId classId, int uid)
	{
		this.timer = ((timer != null) ? timer : BuffTimer.Null);
		this.categories = categories;
		this.stat = stat;
		this.classId = classId;
		this.uid = uid;
		this.stackCount = 1;
	}

	public static void RegisterClass(EnumStatModifierClassId classId, Type type)
	{
		registry[classId] = type;
	}

	/// <summary>
	/// The base only ticks the timer.
	/// </summary>
	public virtual void Apply(float dt, ulong worldTime, bool immune)
	{
		this.timer.Tick(dt, worldTime);
	}

	/// <summary>
	/// Clearing stat makes repeated calls do nothing.
	/// </summary>
	public virtual void Remove()
	{
		if (this.stat != null)
		{
			this.stat.RemoveModifier(this);
			this.stat = null;
		}
	}

	/// <summary>
	/// Layout: version, class id byte, uid, FileId, categories, then the timer.
	/// </summary>
	public virtual void Write(BinaryWriter stream)
	{
		stream.Write(kBinaryVersion);
		stream.Write((byte)this.classId);
		stream.Write(uid);
		stream.Write(fileId);
		stream.Write((int)this.categories);

		this.timer.Write(stream);
	}

	/// <summary>
	/// Version 1 has no uid and keeps its timer as two floats, where a duration of zero or less
	/// means the Null timer; version 2 reads a full BuffTimer.
	/// </summary>
	public virtual void Read(BinaryReader stream, int version)
	{
		if (version > 1)
		{
			this.uid = stream.ReadInt32();
		}

		this.fileId = stream.ReadUInt16();

		this.categories = (EnumBuffCategoryFlags)stream.ReadInt32();

		if (version == 1)
		{
			float time = stream.ReadSingle();
			float duration = stream.ReadSingle();
			if (duration > 0f)
			{
				this.timer = new BuffTimerDuration(time, duration);
			}
			else
			{
				this.timer = BuffTimer.Null;
			}
		}
		else
		{
			this.timer = BuffTimer.Read(stream);
		}
	}

	/// <summary>
	/// As in BuffTimer.Read, the class id is set before the instance reads its own fields.
	/// </summary>
	public static StatModifier Read(BinaryReader stream)
	{
		int version = stream.ReadInt32();
		int num = (int)stream.ReadByte();
		Type type;
		registry.TryGetValue((EnumStatModifierClassId)num, out type);
		if (type == null)
		{
			throw new Exception("StatModifier class id '" + num + "' does not exist.");
		}
		StatModifier statModifier = Activator.CreateInstance(type) as StatModifier;
		if (statModifier == null)
		{
			throw new Exception("StatModifier could not create instance of class id '" + num + "'.");
		}
		statModifier.classId = (EnumStatModifierClassId)num;
		statModifier.Read(stream, version);
		return statModifier;
	}

	public EnumBuffCategoryFlags Categories
	{
		get
		{
			return this.categories;
		}
	}

	public BuffTimer Timer
	{
		get
		{
			return this.timer;
		}
	}

	public bool Expired
	{
		get
		{
			return this.timer.Expired;
		}
	}

	public float TimeFraction
	{
		get
		{
			return this.timer.TimeFraction;
		}
	}

	public virtual float Weight
	{
		get
		{
			return 1f;
		}
	}

	public Stat Stat
	{
		get
		{
			return this.stat;
		}
		set
		{
			this.stat = value;
		}
	}

	public EnumStatModifierClassId ClassId
	{
		get
		{
			return this.classId;
		}
	}

	public int StackCount
	{
		get
		{
			return this.stackCount;
		}
		set
		{
			this.stackCount = value;
		}
	}

	public int UID
	{
		get
		{
			return this.uid;
		}
	}

	/// <summary>
	/// Buff.Write stores this value for each modifier, and Buff.Read looks it up in its id table.
	/// </summary>
	public ushort FileId
	{
		get
		{
			return this.fileId;
		}
		set
		{
			this.fileId = value;
		}
	}

	public const int kBinaryVersion = 2;

	private ushort fileId;

	private EnumStatModifierClassId classId;

	private EnumBuffCategoryFlags categories;

	private BuffTimer timer;

	private Stat stat;

	private int uid;

	private int stackCount;

	private static Dictionary<EnumStatModifierClassId, Type> registry = new Dictionary<EnumStatModifierClassId, Type>
	{
		{
			EnumStatModifierClassId.StatModifierMax,
			typeof(StatModifierMax)
		},
		{
			EnumStatModifierClassId.StatModifierValueOT,
			typeof(StatModifierValueOT)
		},
		{
			EnumStatModifierClassId.StatModifierModifyValue,
			typeof(StatModifierModifyValue)
		},
		{
			EnumStatModifierClassId.StatModifierSetValue,
			typeof(StatModifierSetValue)
		}
	};
}
