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

		public NetworkView networkView
		{
			get { return this.owner.GetComponent<NetworkView>(); }
		}

		public string tag
		{
			get { return this.owner.tag; }
			set { this.owner.tag = value; }
		}

		public Renderer renderer
		{
			get { return this.owner.GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return this.owner.collider; }
		}

		public Camera camera
		{
			get { return this.owner.GetComponent<Camera>(); }
		}

		public Light light
		{
			get { return this.owner.light; }
		}

		public AudioSource audio
		{
			get { return this.owner.GetComponent<AudioSource>(); }
		}

		public Animation animation
		{
			get { return this.owner.GetComponent<Animation>(); }
		}

		public Rigidbody rigidbody
		{
			get { return this.owner.GetComponent<Rigidbody>(); }
		}

		public bool CompareTag(string _tag)
		{
			return this.owner.tag == _tag;
		}

		/// <summary>
		/// Sends the message to this object and every object below it.
		/// </summary>
		public void BroadcastMessage(string _methodName, SendMessageOptions _options)
		{
			// _options is ignored in this stub. In Unity, RequireReceiver makes a message that no
			// component takes log an error.
			this.owner.SendMessage(_methodName);
			foreach (Transform child in this.owner.transform)
			{
				child.BroadcastMessage(_methodName, _options);
			}
		}

		public Component GetComponent(Type _type)
		{
			return this.owner.GetComponent(_type);
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.owner.GetComponentsInChildren<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return this.owner.GetComponentInChildren<T>();
		}

		public void SendMessage(string _methodName)
		{
			this.owner.SendMessage(_methodName);
		}

		public void SendMessage(string _methodName, object _value)
		{
			this.owner.SendMessage(_methodName, _value);
		}

		/// <summary>
		/// Sends the message to this object and every object above it.
		/// </summary>
		public void SendMessageUpwards(string _methodName, object _value, SendMessageOptions _options)
		{
			// _options is ignored here too, as in BroadcastMessage.
			for (Transform t = this.owner.transform; t != null; t = t.parent)
			{
				t.gameObject.SendMessage(_methodName, _value);
			}
		}
	}
}
