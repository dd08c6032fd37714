// Stand-in for the engine: Animator, which plays a model's animation states; it holds the parameters, weights and states set on it and animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, object> parameters = new Dictionary<string, object>();
		private Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private Dictionary<int, int> states = new Dictionary<int, int>();

		public AnimatorCullingMode cullingMode;

		public Vector3 lookAtPosition;

		public float lookAtWeight;

		/// <summary>
		/// The name's CRC-32, as a state's or parameter's id.
		/// </summary>
		public static int StringToHash(string _name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (char c in _name)
			{
				crc ^= (byte)c;
				for (int k = 0; k < 8; k++)
				{
					crc = ((crc & 1u) != 0u) ? (0xEDB88320u ^ (crc >> 1)) : (crc >> 1);
				}
			}
			return (int)~crc;
		}

		private T get<T>(string _name)
		{
			object value;
			return this.parameters.TryGetValue(_name, out value) ? (T)value : default(T);
		}

		public void SetInteger(string _name, int _value)
		{
			this.parameters[_name] = _value;
		}

		public int GetInteger(string _name)
		{
			return this.get<int>(_name);
		}

		public void SetBool(string _name, bool _value)
		{
			this.parameters[_name] = _value;
		}

		public bool GetBool(string _name)
		{
			return this.get<bool>(_name);
		}

		public void SetFloat(string _name, float _value)
		{
			this.parameters[_name] = _value;
		}

		public float GetFloat(string _name)
		{
			return this.get<float>(_name);
		}

		public void SetLayerWeight(int _layer, float _weight)
		{
			this.layerWeights[_layer] = _weight;
		}

		public float GetLayerWeight(int _layer)
		{
			float weight;
			return this.layerWeights.TryGetValue(_layer, out weight) ? weight : 0f;
		}

		/// <summary>
		/// The state last played on the layer; no transition ever runs.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			this.states.TryGetValue(_layer, out info.nameHash);
			return info;
		}

		public bool IsInTransition(int _layer)
		{
			return false;
		}

		public void Play(int _stateNameHash, int _layer)
		{
			this.states[_layer] = _stateNameHash;
		}

		public void SetLookAtWeight(float _weight, float _bodyWeight, float _headWeight)
		{
			this.lookAtWeight = _weight;
		}

		public void SetLookAtPosition(Vector3 _lookAtPosition)
		{
			this.lookAtPosition = _lookAtPosition;
		}
	}
}
