/// <summary>
/// A timer that never expires, reports a full time fraction and stores nothing beyond the base
/// header.
/// </summary>
public class BuffTimerNull : BuffTimer
{
	public BuffTimerNull() : base(BuffTimerClassId.Null)
	{
	}

	public override void Reset()
	{
	}

	public override bool Expired
	{
		get
		{
			return false;
		}
	}

	public override float TimeFraction
	{
		get
		{
			return 1f;
		}
	}
}
