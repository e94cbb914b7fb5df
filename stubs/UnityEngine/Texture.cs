// Stand-in for Unity's Texture (Unity cannot be had here): a blank image; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A blank image.</summary>
	public class Texture : Object
	{
	}
}
