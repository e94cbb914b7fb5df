// Stand-in for Unity's QualitySettings (Unity cannot be had here): drawing settings, kept; nothing is drawn.
namespace UnityEngine
{
	/// <summary>Drawing quality settings.</summary>
	public class QualitySettings
	{
		/// <summary>Anti-aliasing samples.</summary>
		public static int antiAliasing { get; set; }

		/// <summary>Texture mip levels skipped.</summary>
		public static int masterTextureLimit { get; set; }
	}
}
