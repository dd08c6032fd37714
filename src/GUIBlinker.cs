/// <summary>
/// Starts visible and flips its flag whenever Draw sees more than the interval elapsed since the
/// last flip. The interval uses the same time unit as Draw's argument.
/// </summary>
public class GUIBlinker
{
	private float interval;

	private float lastToggleTime;

	private bool visible = true;

	public GUIBlinker(float _ms)
	{
		this.interval = _ms;
	}

	public bool Draw(float _curTime)
	{
		if (_curTime - this.lastToggleTime > this.interval)
		{
			this.lastToggleTime = _curTime;
			this.visible = !this.visible;
		}
		return this.visible;
	}
}
