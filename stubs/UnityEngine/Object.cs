// Stand-in for the engine: the base of every engine object, with finding, cloning and destroying.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public static implicit operator bool(Object _o)
		{
			return !object.ReferenceEquals(_o, null) && !_o.destroyed;
		}

		public static bool operator ==(Object _a, Object _b)
		{
			bool aNull = !_a;
			bool bNull = !_b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return object.ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b)
		{
			return !(_a == _b);
		}

		public override bool Equals(object _o)
		{
			return object.ReferenceEquals(this, _o) || (_o == null && this.destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		public static void Destroy(Object _o)
		{
			PlayerLoop.Destroy(_o);
		}

		public static void DestroyObject(Object _o)
		{
			PlayerLoop.Destroy(_o);
		}

		public static void Destroy(Object _o, float _delay)
		{
			// _delay is ignored: the object goes at the end of this frame, where Unity waits that
			// many seconds first.
			PlayerLoop.Destroy(_o);
		}

		public static void DontDestroyOnLoad(Object _o)
		{
			GameObject go = _o as GameObject;
			if (go == null && _o is Component)
			{
				go = ((Component)_o).gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type _type)
		{
			Object[] found = PlayerLoop.FindObjects(_type, true);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// An array of the type asked for, as the engine gives it.
		/// </summary>
		public static Object[] FindObjectsOfType(Type _type)
		{
			Object[] found = PlayerLoop.FindObjects(_type, false);
			Object[] typed = (Object[])Array.CreateInstance(_type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}

		public static Object Instantiate(Object _original)
		{
			if (_original is GameObject)
			{
				return ((GameObject)_original).Clone(null);
			}
			if (_original is Component)
			{
				GameObject go = ((Component)_original).gameObject.Clone(null);
				return go.GetComponent(_original.GetType());
			}
			return (Object)_original.MemberwiseClone();
		}

		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			Object copy = Object.Instantiate(_original);
			Transform t = (copy is GameObject) ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = _position;
			t.rotation = _rotation;
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)Object.FindObjectOfType(typeof(T));
		}

		internal object MemberwiseCloneComponent()
		{
			return this.MemberwiseClone();
		}
	}
}
