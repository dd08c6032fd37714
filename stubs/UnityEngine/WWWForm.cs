// Stand-in for the engine: the fields of a web form; they are kept and, as WWW sends nothing, go nowhere.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		public Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string _name, string _value)
		{
			this.fields[_name] = _value;
		}
	}
}
