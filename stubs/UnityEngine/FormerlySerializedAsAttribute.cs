// Stand-in for the engine: FormerlySerializedAs, the attribute of the namespace UnityEngine.Serialization that names a field's old name.
namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : System.Attribute
	{
		public FormerlySerializedAsAttribute(string _oldName)
		{
		}
	}
}
