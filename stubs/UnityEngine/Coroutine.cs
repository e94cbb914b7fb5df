// Stand-in for Unity's Coroutine (Unity cannot be had here): the handle StartCoroutine returns.
namespace UnityEngine
{
	/// <summary>A started coroutine.</summary>
	public class Coroutine : YieldInstruction
	{
	}
}
