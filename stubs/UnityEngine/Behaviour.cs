// Stand-in for Unity's Behaviour (Unity cannot be had here): a component that can be enabled and disabled;
// the change fires OnEnable/OnDisable on an active object.
namespace UnityEngine
{
	/// <summary>A component that can be enabled and disabled.</summary>
	public class Behaviour : Component
	{
		bool mEnabled = true;

		/// <summary>Whether the component takes part (Update and the like); a change fires OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mDestroyed || !mGameObject.ActiveInHierarchy) return;
				if (value) Wake();
				else Sleep(false);
			}
		}
	}
}
