// Stand-in for the engine's legacy networking: marks a method that RPCs may call.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
