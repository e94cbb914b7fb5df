// Stand-in for Unity's Screen (Unity cannot be had here): the device's screen, which the host sets through
// Engine.ScreenWidth, ScreenHeight and ScreenDpi; by default a 1024x768 desktop screen whose dpi is unknown (0),
// so Screen.width / Screen.dpi is +Infinity (the Standard scenes).
namespace UnityEngine
{
	/// <summary>The screen.</summary>
	public class Screen
	{
		/// <summary>Width in pixels.</summary>
		public static int width
		{
			get { return Engine.ScreenWidth; }
		}

		/// <summary>Height in pixels.</summary>
		public static int height
		{
			get { return Engine.ScreenHeight; }
		}

		/// <summary>Dots per inch: 0 when unknown, as on a desktop.</summary>
		public static float dpi
		{
			get { return Engine.ScreenDpi; }
		}
	}
}
