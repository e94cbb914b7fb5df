// Stand-in for NGUI's UICamera (NGUI cannot be had here): turns the host's pointer and mouse button into NGUI
// events. On the down edge it sends OnPress(true) to the object the ray hits, which takes the press; on the up
// edge OnPress(false) to that object, then, if the release is over the same object, OnClick and
// SendMessageUpwards("OnButtonPress") as the absent scene's UIButtonMessage would.
using UnityEngine;

/// <summary>Sends press and click events to the object under the pointer.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>Whether a text input has the keyboard: there is none.</summary>
	public static bool inputHasFocus
	{
		get { return false; }
	}

	/// <summary>The object that took the press, until the release.</summary>
	GameObject mPressed;

	void Update()
	{
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		if (!down && !up) return;
		RaycastHit hit;
		GameObject go = Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity) ? hit.collider.gameObject : null;
		if (down && go != null)
		{
			mPressed = go;
			Engine.Send(go, "OnPress", SendMessageOptions.DontRequireReceiver, true);
		}
		if (up && mPressed != null)
		{
			GameObject pressed = mPressed;
			mPressed = null;
			Engine.Send(pressed, "OnPress", SendMessageOptions.DontRequireReceiver, false);
			if (go != pressed) return;
			Engine.Send(pressed, "OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.SendUpwards(pressed, "OnButtonPress");
		}
	}
}
