// Stand-in for the engine: one clip of an Animation, with its settings and whether it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState : TrackedReference
	{
		public string name;

		public WrapMode wrapMode;

		public int layer;

		public float weight;

		public float speed = 1f;

		public bool enabled;

		public List<Transform> mixingTransforms = new List<Transform>();

		public void AddMixingTransform(Transform _mix)
		{
			this.mixingTransforms.Add(_mix);
		}
	}
}
