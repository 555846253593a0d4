// Stand-in for the Unity engine: Behaviour, a component that can be enabled
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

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
				this.OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}
}
