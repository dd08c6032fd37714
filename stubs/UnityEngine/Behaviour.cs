// Stand-in for the engine: a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return this.isEnabled; }
			set
			{
				if (this.isEnabled == value)
				{
					return;
				}
				this.isEnabled = value;
				if (this.owner != null && this.owner.activeInHierarchy)
				{
					PlayerLoop.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}
}
