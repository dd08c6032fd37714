/*
 * Counts elapsed time up to a fixed duration, in whatever units Tick receives as dt; it expires
 * once elapsed time reaches the duration and can be lengthened by Extend.
 */
using System.IO;

public class BuffTimerDuration : BuffTimer
{
	public BuffTimerDuration()
	{
	}

	public BuffTimerDuration(float duration) : this(0f, duration)
	{
	}

	public BuffTimerDuration(float time, float duration) : base(BuffTimerClassId.Duration)
	{
		this.time = time;
		this.duration = duration;
	}

	public override void Reset()
	{
		this.time = 0f;
	}

	public override bool Expired
	{
		get
		{
			return this.time >= this.duration;
		}
	}

	public override float TimeFraction
	{
		get
		{
			// Example: time 3 and duration 12 give 0.25; a duration of zero or less reports 1.
			if (this.duration > 0f)
			{
				return this.time / this.duration;
			}
			return 1f;
		}
	}

	public float TimeLeft
	{
		get
		{
			return this.duration - this.time;
		}
	}

	public float Elapsed
	{
		get
		{
			return this.time;
		}
	}

	public float Duration
	{
		get
		{
			return this.duration;
		}
	}

	/// <summary>
	/// Adding to the duration can revive an expired timer: time 10 of 10 becomes 10 of 15 after
	/// Extend(5), with 5 left.
	/// </summary>
	public void Extend(float time)
	{
		this.duration += time;
	}

	public override void Tick(float dt, ulong worldTime)
	{
		this.time += dt;
		// Clamping keeps TimeLeft from going negative and TimeFraction at or below 1.
		if (this.time > this.duration)
		{
			this.time = this.duration;
		}
	}

	/// <summary>
	/// Appends time, then duration, after the base header; Read takes them in that order.
	/// </summary>
	public override void Write(BinaryWriter stream)
	{
		base.Write(stream);
		stream.Write(this.time);
		stream.Write(this.duration);
	}

	public override void Read(BinaryReader stream, int version)
	{
		base.Read(stream, version);
		this.time = stream.ReadSingle();
		this.duration = stream.ReadSingle();
	}

	private float time;

	private float duration;
}
