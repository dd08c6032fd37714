using System.Collections.Generic;

/// <summary>
/// What the AI director knows of sounds and smells, by name: how far they carry, how strong and
/// how long they last.
/// </summary>
public class AIDirectorData
{
	public static bool FindNoise(string _name, out AIDirectorData.Noise _noise)
	{
		return AIDirectorData.noises.TryGetValue(_name, out _noise);
	}

	public static bool FindSmell(string _name, out AIDirectorData.Smell _smell)
	{
		return AIDirectorData.smells.TryGetValue(_name, out _smell);
	}

	/// <summary>
	/// Empties both tables; the sounds config fills the noises again.
	/// </summary>
	public static void InitStatic()
	{
		AIDirectorData.noises.Clear();
		AIDirectorData.smells.Clear();
	}

	public static void Cleanup()
	{
		AIDirectorData.InitStatic();
	}

	public static Dictionary<string, AIDirectorData.Noise> noises = new Dictionary<string, AIDirectorData.Noise>();

	public static Dictionary<string, AIDirectorData.Smell> smells = new Dictionary<string, AIDirectorData.Smell>();

	public class Noise
	{
		public double range;

		public double muffledWhenCrouched;

		public double ttl;

		public double hordeMeter;

		public int priority;

		public bool playerOnly;

		public bool hordeMeterPlayerOnly;
	}

	public class Smell
	{
		public double range;

		public double strength;

		public double duration;

		public double speed;

		public double beltRange;

		public double beltStrength;
	}
}
