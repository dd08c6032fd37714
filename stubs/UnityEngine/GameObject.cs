// Stand-in for the engine: a game object with its transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		private bool active = true;
		private Transform ownTransform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string _name)
		{
			this.name = _name;
			this.ownTransform = new Transform();
			this.ownTransform.owner = this;
			this.components.Add(this.ownTransform);
			PlayerLoop.Register(this);
		}

		public Transform transform
		{
			get { return this.ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return this.active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform p = this.ownTransform.parent;
				return this.active && !this.destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool _active)
		{
			if (this.active == _active)
			{
				return;
			}
			bool was = this.activeInHierarchy;
			this.active = _active;
			if (!was && this.activeInHierarchy)
			{
				PlayerLoop.Activate(this);
			}
			else if (was && !this.activeInHierarchy)
			{
				PlayerLoop.Deactivate(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			Component c = (Component)Activator.CreateInstance(_type);
			c.owner = this;
			this.components.Add(c);
			if (this.activeInHierarchy)
			{
				PlayerLoop.Wake(c);
			}
			return c;
		}

		public Component GetComponent(Type _type)
		{
			foreach (Component c in this.components)
			{
				if (_type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = this.GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>
		/// This object's components of the type, then those of the objects below it.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in this.components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in this.ownTransform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string _methodName, SendMessageOptions _options)
		{
			this.SendMessage(_methodName, null);
		}

		public void SendMessage(string _methodName)
		{
			this.SendMessage(_methodName, null);
		}

		public void SendMessage(string _methodName, object _value)
		{
			foreach (Component c in this.components.ToArray())
			{
				PlayerLoop.Call(c, _methodName, _value);
			}
		}

		public static GameObject Find(string _name)
		{
			foreach (GameObject go in PlayerLoop.Objects())
			{
				if (go.ownTransform.parent == null && go.activeInHierarchy)
				{
					if (go.name == _name)
					{
						return go;
					}
					int slash = _name.IndexOf('/');
					if (slash > 0 && go.name == _name.Substring(0, slash))
					{
						Transform t = go.ownTransform.Find(_name.Substring(slash + 1));
						if (t != null)
						{
							return t.gameObject;
						}
					}
				}
			}
			foreach (GameObject go in PlayerLoop.Objects())
			{
				if (go.name == _name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		internal GameObject Clone(Transform _parent)
		{
			GameObject go = new GameObject(this.name + (_parent == null ? "(Clone)" : string.Empty));
			go.active = this.active;
			foreach (Component c in this.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)c.MemberwiseCloneComponent();
				copy.owner = go;
				if (copy is MonoBehaviour)
				{
					((MonoBehaviour)copy).awoken = false;
					((MonoBehaviour)copy).started = false;
					((MonoBehaviour)copy).coroutines = new List<Coroutine>();
				}
				go.components.Add(copy);
			}
			go.ownTransform.parent = _parent;
			foreach (Transform child in this.ownTransform.children.ToArray())
			{
				child.gameObject.Clone(go.ownTransform);
			}
			if (_parent == null && go.activeInHierarchy)
			{
				PlayerLoop.Activate(go);
			}
			return go;
		}
	}
}
