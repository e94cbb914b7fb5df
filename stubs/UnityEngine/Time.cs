// Stand-in for Unity's Time (Unity cannot be had here): the frame's scaled length, set by Engine.Frame.
namespace UnityEngine
{
	/// <summary>Game time.</summary>
	public class Time
	{
		/// <summary>Seconds of game time this frame covers: timeScale / frame rate.</summary>
		public static float deltaTime { get; internal set; }

		/// <summary>Speed of game time (0 pauses it).</summary>
		public static float timeScale { get; set; } = 1f;
	}
}
