// Stand-in for the engine: Animation, the legacy player of a model's clips; it keeps each clip's state and which clips play, and animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public WrapMode wrapMode;

		public bool animatePhysics;

		/// <summary>
		/// The clip's state; a clip asked for by name is there.
		/// </summary>
		public AnimationState this[string _name]
		{
			get
			{
				AnimationState state;
				if (!this.states.TryGetValue(_name, out state))
				{
					state = new AnimationState();
					state.name = _name;
					this.states[_name] = state;
				}
				return state;
			}
		}

		public void Play(string _name)
		{
			this.CrossFade(_name, 0f, PlayMode.StopSameLayer);
		}

		public void Stop()
		{
			foreach (AnimationState state in this.states.Values)
			{
				state.enabled = false;
			}
		}

		public void CrossFade(string _name)
		{
			this.CrossFade(_name, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string _name, float _fadeLength)
		{
			this.CrossFade(_name, _fadeLength, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// The clip plays; the others of its layer, or all others, stop.
		/// </summary>
		public void CrossFade(string _name, float _fadeLength, PlayMode _mode)
		{
			AnimationState played = this[_name];
			foreach (AnimationState state in this.states.Values)
			{
				if (state != played && (_mode == PlayMode.StopAll || state.layer == played.layer))
				{
					state.enabled = false;
				}
			}
			played.enabled = true;
		}
	}
}
