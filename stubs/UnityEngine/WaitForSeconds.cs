// Stand-in for Unity's WaitForSeconds (Unity cannot be had here): yielded, it holds a coroutine for that much
// scaled game time.
namespace UnityEngine
{
	/// <summary>Holds a coroutine for some seconds of game time.</summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		/// <summary>A wait of that many seconds.</summary>
		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}
}
