/// <summary>
/// Kinds of buff timer, with Null as the zero default.
/// </summary>
public enum BuffTimerClassId
{
	Null,
	Duration,
	Scheduled,
}
