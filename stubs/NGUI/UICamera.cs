// Stand-in for NGUI's UICamera (NGUI cannot be had here): turns the host's pointer and mouse button into NGUI
// events. On the down edge it sends OnPress(true) to the object the ray hits; on the up edge OnPress(false),
// OnClick, then SendMessageUpwards("OnButtonPress") as the absent scene's UIButtonMessage would.
using UnityEngine;

/// <summary>Sends press and click events to the object under the pointer.</summary>
public class UICamera : MonoBehaviour
{
	/// <summary>Whether a text input has the keyboard: there is none.</summary>
	public static bool inputHasFocus
	{
		get { return false; }
	}

	void Update()
	{
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		RaycastHit hit;
		if ((!down && !up) || !Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity)) return;
		GameObject go = hit.collider.gameObject;
		if (down) Engine.Send(go, "OnPress", SendMessageOptions.DontRequireReceiver, true);
		if (up)
		{
			Engine.Send(go, "OnPress", SendMessageOptions.DontRequireReceiver, false);
			Engine.Send(go, "OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.SendUpwards(go, "OnButtonPress");
		}
	}
}
