// Stand-in for Unity's immediate-mode GUI (Unity cannot be had here): nothing is drawn; a button reads as
// pressed during the OnGUI of the frame after the host named its text with Engine.PressGui.
namespace UnityEngine
{
	/// <summary>Immediate-mode GUI.</summary>
	public class GUI
	{
		/// <summary>The button text pressed for the next frame, and for this frame's OnGUI.</summary>
		internal static string mPending, mPressed;

		/// <summary>True once when the host pressed the button with this text.</summary>
		public static bool Button(Rect position, string text)
		{
			if (mPressed is null || mPressed != text) return false;
			mPressed = null;
			return true;
		}
	}
}
