// Stand-in for Unity's MonoBehaviour (Unity cannot be had here): the base of the game's scripts. Its messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) are found by reflection by the
// stand-in's frame; coroutines run there too.
using System.Collections;

namespace UnityEngine
{
	/// <summary>The base of scripts.</summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield, then on from frame to frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, routine);
			return new Coroutine();
		}

		/// <summary>Starts the coroutine method of that name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
		}
	}
}
