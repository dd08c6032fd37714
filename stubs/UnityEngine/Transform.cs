// Stand-in for the engine: where a game object stands in the scene's tree of objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get
			{
				if (this.parentTransform == null)
				{
					return this.localPosition;
				}
				Vector3 s = this.parentTransform.LossyScale();
				return this.parentTransform.position + this.parentTransform.rotation * new Vector3(this.localPosition.x * s.x, this.localPosition.y * s.y, this.localPosition.z * s.z);
			}
			set
			{
				if (this.parentTransform == null)
				{
					this.localPosition = value;
					return;
				}
				Quaternion r = this.parentTransform.rotation;
				Vector3 p = new Quaternion(-r.x, -r.y, -r.z, r.w) * (value - this.parentTransform.position);
				Vector3 s = this.parentTransform.LossyScale();
				this.localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return this.parentTransform == null ? this.localRotation : this.parentTransform.rotation * this.localRotation; }
			set { this.localRotation = this.parentTransform == null ? value : Quaternion.Inverse(this.parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return this.localRotation.eulerAngles; }
			set { this.localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(this.localPosition, this.localRotation, this.localScale);
				return this.parentTransform == null ? local : this.parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / this.localScale.x, 1f / this.localScale.y, 1f / this.localScale.z)) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(this.localRotation), Vector3.one) * Matrix4x4.TRS(this.localPosition * -1f, Quaternion.identity, Vector3.one);
				return this.parentTransform == null ? inverse : inverse * this.parentTransform.worldToLocalMatrix;
			}
		}

		// Turns by the angles in its own frame.
		public void Rotate(float _x, float _y, float _z)
		{
			this.localRotation = this.localRotation * Quaternion.Euler(_x, _y, _z);
		}

		public Vector3 forward
		{
			get { return this.rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return this.rotation * Vector3.right; }
		}

		private Vector3 LossyScale()
		{
			Vector3 s = this.parentTransform == null ? Vector3.one : this.parentTransform.LossyScale();
			return new Vector3(s.x * this.localScale.x, s.y * this.localScale.y, s.z * this.localScale.z);
		}

		public Transform parent
		{
			get { return this.parentTransform; }
			set
			{
				if (this.parentTransform != null)
				{
					this.parentTransform.children.Remove(this);
				}
				// Unlike Unity, whose parent setter keeps the world position, rotation and scale,
				// this stub keeps the local values, so the child's world placement moves with its
				// new parent.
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
				// Where Unity gives null for a missing child, a placeholder object here gets a new
				// placeholder child of that name.
				if (found == null && !t.gameObject.placeholder)
				{
					return null;
				}
				if (found == null)
				{
					GameObject child = new GameObject(part);
					child.placeholder = true;
					child.transform.parent = t;
					found = child.transform;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string _name)
		{
			return this.Find(_name);
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}
	}
}
