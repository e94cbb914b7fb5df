// Stand-in for Unity's AnimationClip (Unity cannot be had here): a blank clip of length 0.
namespace UnityEngine
{
	/// <summary>A blank clip.</summary>
	public class AnimationClip : Object
	{
		/// <summary>Length in seconds: blank clips have none.</summary>
		public float length
		{
			get { return 0f; }
		}
	}
}
