// Stand-in for Unity's YieldInstruction (Unity cannot be had here): the base of what a coroutine yields.
namespace UnityEngine
{
	/// <summary>What a coroutine may yield.</summary>
	public class YieldInstruction
	{
	}
}
