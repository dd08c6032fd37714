// Stand-in for the engine: marks a script as needing another component on its object.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type _type)
		{
		}
	}
}
