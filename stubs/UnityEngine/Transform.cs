// Stand-in for the engine: where a game object stands in the scene's tree of objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				if (this.parentTransform != null)
				{
					this.parentTransform.children.Remove(this);
				}
				this.parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}

		public Transform root
		{
			get { return this.parentTransform == null ? this : this.parentTransform.root; }
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int _index)
		{
			return this.children[_index];
		}

		/// <summary>
		/// Finds a child by name, or by a path of names split by '/'.
		/// </summary>
		public Transform Find(string _name)
		{
			Transform t = this;
			foreach (string part in _name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.children)
				{
					if (child.gameObject.name == part && !child.destroyed)
					{
						found = child;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}
	}
}
