// Stand-in for Unity's Input (Unity cannot be had here): mouse button 0 and keys as the host sets them through
// Engine.SetMouse/SetKey; each frame computes the down and up edges. The pointer position is a plain value.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Mouse and keyboard state for this frame.</summary>
	public class Input
	{
		/// <summary>Held from the next frame on, held this frame, held the frame before.</summary>
		internal static bool mMouseNext, mMouse, mMouseBefore;
		internal static HashSet<KeyCode> mKeysNext = new HashSet<KeyCode>(), mKeys = new HashSet<KeyCode>(), mKeysBefore = new HashSet<KeyCode>();

		/// <summary>The pointer on the screen (plain: the pointed object is Engine.Point's).</summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		/// <summary>Whether the button is held.</summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && mMouse;
		}

		/// <summary>Whether the button went down this frame.</summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mMouse && !mMouseBefore;
		}

		/// <summary>Whether the button went up this frame.</summary>
		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !mMouse && mMouseBefore;
		}

		/// <summary>Whether the key went down this frame.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return mKeys.Contains(key) && !mKeysBefore.Contains(key);
		}

		/// <summary>Whether the key went up this frame.</summary>
		public static bool GetKeyUp(KeyCode key)
		{
			return !mKeys.Contains(key) && mKeysBefore.Contains(key);
		}

		/// <summary>Whether any key or the mouse button went down this frame.</summary>
		public static bool anyKeyDown
		{
			get { return !mKeysBefore.IsSupersetOf(mKeys) || GetMouseButtonDown(0); }
		}

		/// <summary>Moves on a frame: what was set for the next frame holds now.</summary>
		internal static void NextFrame()
		{
			mMouseBefore = mMouse;
			mMouse = mMouseNext;
			mKeysBefore = mKeys;
			mKeys = new HashSet<KeyCode>(mKeysNext);
		}

		internal static void Forget()
		{
			mMouseNext = mMouse = mMouseBefore = false;
			mKeysNext.Clear();
			mKeys.Clear();
			mKeysBefore.Clear();
		}
	}
}
