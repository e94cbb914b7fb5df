// Stand-in for Unity's SendMessageOptions (Unity cannot be had here): whether a message needs a receiver.
namespace UnityEngine
{
	/// <summary>Whether a message without a receiver is reported.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}
}
