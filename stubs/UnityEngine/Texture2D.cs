// Stand-in for Unity's Texture2D (Unity cannot be had here): a blank image named after its .png file.
namespace UnityEngine
{
	/// <summary>A blank 2D image.</summary>
	public class Texture2D : Texture
	{
	}
}
