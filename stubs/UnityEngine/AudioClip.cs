// Stand-in for Unity's AudioClip (Unity cannot be had here): a blank sound named after its file; nothing is heard.
namespace UnityEngine
{
	/// <summary>A blank sound.</summary>
	public class AudioClip : Object
	{
	}
}
