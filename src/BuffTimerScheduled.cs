/*
 * Tracks a buff's lifetime against world time rather than frame deltas: the constructor records
 * the start, Tick stores the latest world time, and expiry, remaining, elapsed and fractional
 * values are all derived from the start, that latest time and m_EndDay. Reset restarts from the
 * last ticked time, and Write and Read handle the three fields after the base data in the same
 * order.
 */
using System.IO;

public class BuffTimerScheduled : BuffTimer
{
	private int m_EndDay;
	private ulong m_Begin;
	private ulong m_Now;

	public BuffTimerScheduled()
	{
	}

	public BuffTimerScheduled(ulong currentWorldTime, int duration) : base(BuffTimerClassId.Scheduled)
	{
		m_Begin = currentWorldTime;
		m_Now = currentWorldTime;
		m_EndDay = duration;
	}

	public override void Reset()
	{
		m_Begin = m_Now;
	}

	public override bool Expired
	{
		get
		{
			// With a start of 100 and a duration of 50, the timer expires on the first tick whose
			// world time is 150 or more.
			return m_Now >= m_Begin + (ulong) m_EndDay;
		}
	}

	public override float TimeFraction
	{
		get
		{
			if (m_EndDay > 0)
			{
				// At world time 125 in that case this gives 25 / 50 = 0.5; a duration of zero or
				// less reports the timer as complete.
				return (float) (m_Now - m_Begin) / (float) m_EndDay;
			}
			return 1;
		}
	}

	public int TimeLeft
	{
		get
		{
			return (int) System.Math.Max(0, (long) (m_Begin + (ulong) m_EndDay - m_Now));
		}
	}

	public int Elapsed
	{
		get
		{
			return System.Math.Min(m_EndDay, (int) (m_Now - m_Begin));
		}
	}

	public int Duration
	{
		get
		{
			return m_EndDay;
		}
	}

	public void Extend(int time)
	{
		m_EndDay += time;
	}

	public override void Tick(float dt, ulong worldTime)
	{
		m_Now = worldTime;
	}

	public override void Write(BinaryWriter stream)
	{
		base.Write(stream);

		stream.Write(m_Begin);
		stream.Write(m_Now);
		stream.Write(m_EndDay);
	}

	public override void Read(BinaryReader stream, int version)
	{
		base.Read(stream, version);

		m_Begin = stream.ReadUInt64();
		m_Now = stream.ReadUInt64();
		m_EndDay = stream.ReadInt32();
	}
}
