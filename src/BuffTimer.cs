/*
 * Base for the timers that decide when buffs and stat modifiers expire; a static registry maps
 * each class id byte to a type, so Read can rebuild the right subclass from a stream. Write puts
 * out a version and class id header, subclasses append their own fields, and Read hands that
 * version to the new instance.
 */
using System;
using System.IO;
using System.Collections.Generic;

public abstract class BuffTimer
{
	protected BuffTimer()
	{
	}

	public BuffTimer(BuffTimerClassId classId)
	{
		this.classId = classId;
	}

	/// <summary>
	/// Replaces any type already registered for the id, including the three preset ones.
	/// </summary>
	public static void RegisterClass(BuffTimerClassId classId, Type type)
	{
		registry[classId] = type;
	}

	public abstract void Reset();

	public virtual void Tick(float dt, ulong worldTime)
	{
	}

	public abstract bool Expired { get; }

	public abstract float TimeFraction { get; }

	public BuffTimerClassId ClassId
	{
		get
		{
			return this.classId;
		}
	}

	public virtual void Write(BinaryWriter stream)
	{
		stream.Write(kBinaryVersion);
		stream.Write((byte)this.ClassId);
	}

	public virtual void Read(BinaryReader stream, int version)
	{
	}

	/// <summary>
	/// A class id byte of zero returns the shared Null instance and reads nothing more; otherwise
	/// the instance is created and given its class id, then reads its own fields.
	/// </summary>
	public static BuffTimer Read(BinaryReader stream)
	{
		int version = stream.ReadInt32();
		int num = (int)stream.ReadByte();
		if (num == 0)
		{
			return Null;
		}
		Type type;
		if (!registry.TryGetValue((BuffTimerClassId)num, out type))
		{
			throw new Exception("BuffTimer class id '" + num + "' does not exist.");
		}
		BuffTimer buffTimer = Activator.CreateInstance(type) as BuffTimer;
		if (buffTimer == null)
		{
			throw new Exception("BuffTimer could not create instance of class id '" + num + "'.");
		}
		buffTimer.classId = (BuffTimerClassId)num;
		buffTimer.Read(stream, version);
		return buffTimer;
	}

	public const int kBinaryVersion = 1;

	/// <summary>
	/// Stateless, and shared by every buff and modifier created without a timer.
	/// </summary>
	public static BuffTimerNull Null = new BuffTimerNull();
	private BuffTimerClassId classId;
	private static Dictionary<BuffTimerClassId, Type> registry = new Dictionary<BuffTimerClassId, Type>
	{
		{
			BuffTimerClassId.Null,
			typeof(BuffTimerNull)
		},
		{
			BuffTimerClassId.Duration,
			typeof(BuffTimerDuration)
		},
		{
			BuffTimerClassId.Scheduled,
			typeof(BuffTimerScheduled)
		}
	};
}
