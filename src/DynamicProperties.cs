using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Named properties read from a config entry: Values holds each property's value, Params1 its first
/// parameter.
/// </summary>
public class DynamicProperties
{
	public Dictionary<string, string> Values = new Dictionary<string, string>();

	public Dictionary<string, string> Params1 = new Dictionary<string, string>();

	/// <summary>
	/// Takes one &lt;property name="" value="" param1=""/&gt; element; a later one of the same name wins.
	/// </summary>
	public void Add(XmlElement _property)
	{
		string name = _property.GetAttribute("name");
		this.Values[name] = _property.GetAttribute("value");
		if (_property.HasAttribute("param1"))
		{
			this.Params1[name] = _property.GetAttribute("param1");
		}
	}

	public void Add(XmlNode _property)
	{
		this.Add((XmlElement)_property);
	}
}
