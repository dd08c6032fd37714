// Stand-in for the engine: a game object with its transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a game object's components, Transform first, and hands its creation, its activation
	/// and components added while it is active to PlayerLoop; Clone copies a tree with the
	/// references between its parts.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		private bool active = true;
		private Transform ownTransform;

		public int layer;
		public string tag = "Untagged";

		// A blank placeholder of an asset that does not ship: children and parts asked of it are there.
		internal bool placeholder;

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

		public void SetActive(bool value)
		{
			if (this.active == value)
			{
				return;
			}
			bool was = this.activeInHierarchy;
			this.active = value;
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

		/// <summary>
		/// A component of the engine's, by its class name.
		/// </summary>
		public Component AddComponent(string _className)
		{
			// Only engine classes are found by this name here; Unity's string form also found
			// script classes by their name.
			return this.AddComponent(Type.GetType("UnityEngine." + _className));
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
			// A blank placeholder (a prefab that does not ship) has the engine's players and renderers
			// that are asked of it (an Animator, an Animation, a SkinnedMeshRenderer).
			if (this.placeholder && _type.Namespace == "UnityEngine" && !_type.IsAbstract && (typeof(Behaviour).IsAssignableFrom(_type) || typeof(Renderer).IsAssignableFrom(_type)) && !typeof(MonoBehaviour).IsAssignableFrom(_type))
			{
				return this.AddComponent(_type);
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

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Light light
		{
			get { return this.GetComponent<Light>(); }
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
			// Unlike Unity, which by default skips inactive objects, this stub gathers components
			// from inactive objects too, itself included.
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
			// The options are ignored: when nothing receives the message nothing is logged, unlike
			// Unity, where RequireReceiver, the default, gives an error.
			foreach (Component c in this.components.ToArray())
			{
				PlayerLoop.Call(c, _methodName, _value);
			}
		}

		public void SendMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			this.SendMessage(_methodName, _value);
		}

		/// <summary>
		/// Sends the message to this object and every object above it.
		/// </summary>
		public void SendMessageUpwards(string _methodName, object _value)
		{
			this.ownTransform.SendMessageUpwards(_methodName, _value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Sends the message to this object and every object below it.
		/// </summary>
		public void BroadcastMessage(string _methodName, object _value, SendMessageOptions _options)
		{
			this.SendMessage(_methodName, _value);
			foreach (Transform child in this.ownTransform.children.ToArray())
			{
				child.gameObject.BroadcastMessage(_methodName, _value, _options);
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

		/// <summary>
		/// A copy of the object and those below it. As the engine does, a copied script's lists are
		/// its own and its references to objects of the copied tree point at their copies.
		/// </summary>
		internal GameObject Clone(Transform _parent)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject go = this.CloneTree(_parent, copies);
			foreach (object copy in copies.Values)
			{
				for (Type t = copy.GetType(); copy is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(copy);
						System.Collections.IList list = v as System.Collections.IList;
						if (list != null)
						{
							list = v is Array ? (System.Collections.IList)((Array)v).Clone() : (System.Collections.IList)Activator.CreateInstance(v.GetType(), v);
							for (int i = 0; i < list.Count; i++)
							{
								if (list[i] != null && copies.ContainsKey(list[i]))
								{
									list[i] = copies[list[i]];
								}
							}
							f.SetValue(copy, list);
						}
						else if (v != null && copies.ContainsKey(v))
						{
							f.SetValue(copy, copies[v]);
						}
					}
				}
			}
			if (_parent == null && go.activeInHierarchy)
			{
				PlayerLoop.Activate(go);
			}
			return go;
		}

		private GameObject CloneTree(Transform _parent, Dictionary<object, object> _copies)
		{
			GameObject go = new GameObject(this.name + (_parent == null ? "(Clone)" : string.Empty));
			_copies[this] = go;
			_copies[this.ownTransform] = go.ownTransform;
			go.active = this.active;
			go.placeholder = this.placeholder;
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
				_copies[c] = copy;
			}
			go.ownTransform.parent = _parent;
			foreach (Transform child in this.ownTransform.children.ToArray())
			{
				child.gameObject.CloneTree(go.ownTransform, _copies);
			}
			return go;
		}
	}
}
