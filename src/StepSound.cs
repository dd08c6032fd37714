/// <summary>
/// Holds a step sound name; stone is a shared preset, and FromString makes new instances.
/// </summary>
public class StepSound
{
	public static StepSound stone = new StepSound("stone");

	public StepSound(string _name)
	{
		this.name = _name;
	}

	public static StepSound FromString(string _name)
	{
		return new StepSound(_name);
	}

	public string name;
}
