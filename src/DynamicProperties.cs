using System.Collections.Generic;

/// <summary>
/// Named properties read from a config entry: Values holds each property's value, Params1 its first
/// parameter.
/// </summary>
public class DynamicProperties
{
	public Dictionary<string, string> Values = new Dictionary<string, string>();

	public Dictionary<string, string> Params1 = new Dictionary<string, string>();
}
