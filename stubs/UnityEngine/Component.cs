// Stand-in for the engine: a part of a game object.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
		}

		public Transform transform
		{
			get { return this.owner.transform; }
		}

		public override string name
		{
			get { return this.owner.name; }
			set { this.owner.name = value; }
		}

		public Component GetComponent(Type _type)
		{
			return this.owner.GetComponent(_type);
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public void SendMessage(string _methodName)
		{
			this.owner.SendMessage(_methodName);
		}

		public void SendMessage(string _methodName, object _value)
		{
			this.owner.SendMessage(_methodName, _value);
		}
	}
}
