// Stand-in for Unity's AnimationState (Unity cannot be had here): a named clip of an Animation and its speed.
namespace UnityEngine
{
	/// <summary>A clip of an Animation and its speed.</summary>
	public class AnimationState
	{
		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		/// <summary>The clip.</summary>
		public AnimationClip clip { get; private set; }

		/// <summary>Playback speed.</summary>
		public float speed { get; set; } = 1f;
	}
}
