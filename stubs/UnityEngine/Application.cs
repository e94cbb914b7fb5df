// Stand-in for Unity's Application (Unity cannot be had here): LoadLevel asks the stand-in's frame to build a
// scene from the host's table at the frame's end; OpenURL prints the address; Quit saves PlayerPrefs and sets
// Engine.QuitRequested for the host; the platform is a desktop player.
using System;

namespace UnityEngine
{
	/// <summary>The running application.</summary>
	public class Application
	{
		/// <summary>Frames a second the frame clock runs at (0: unset, 30 used).</summary>
		public static int targetFrameRate { get; set; }

		/// <summary>The platform: a desktop player.</summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.WindowsPlayer; }
		}

		/// <summary>Loads the level at the end of this frame (Engine.Scenes builds it).</summary>
		public static void LoadLevel(string name)
		{
			Engine.mPendingLevel = name;
		}

		/// <summary>Opens an address: it is printed.</summary>
		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL " + url);
		}

		/// <summary>Saves PlayerPrefs and asks the host to end.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}
}
