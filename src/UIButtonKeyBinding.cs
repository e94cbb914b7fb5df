/*
 * While no input field has focus, the bound key stands in for a click. Key down sends
 * OnPress(true), and key up sends OnPress(false) then OnClick to this object's components, with no
 * receiver required.
 */
using UnityEngine;

/// <summary>
/// Convenience functionality that lets you bind a key to be a substitute for clicking on the widget.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	public KeyCode keyCode;

	void Update ()
	{
		if (!UICamera.inputHasFocus)
		{
			// KeyCode.None disables the binding.
			if (keyCode == KeyCode.None) return;

			if (Input.GetKeyDown(keyCode))
			{
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}
			
			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
