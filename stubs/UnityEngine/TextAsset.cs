// Stand-in for Unity's TextAsset (Unity cannot be had here): the bytes of a .xml, .txt or .bytes file that
// Resources.Load found.
namespace UnityEngine
{
	/// <summary>The bytes of a text or data file.</summary>
	public class TextAsset : Object
	{
		/// <summary>The file's bytes.</summary>
		public byte[] bytes { get; internal set; } = new byte[0];
	}
}
