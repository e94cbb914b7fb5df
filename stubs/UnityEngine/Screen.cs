// Stand-in for Unity's Screen (Unity cannot be had here): a 1024x768 desktop screen whose dpi is unknown (0),
// so Screen.width / Screen.dpi is +Infinity (the Standard scenes).
namespace UnityEngine
{
	/// <summary>The screen.</summary>
	public class Screen
	{
		/// <summary>Width in pixels.</summary>
		public static int width
		{
			get { return 1024; }
		}

		/// <summary>Height in pixels.</summary>
		public static int height
		{
			get { return 768; }
		}

		/// <summary>Dots per inch: unknown on a desktop, 0.</summary>
		public static float dpi
		{
			get { return 0f; }
		}
	}
}
