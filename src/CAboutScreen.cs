/*
 * Shows the about menu and routes taps on its buttons to other screens or to external web pages.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class CAboutScreen : CGameScreen 
{

	public override void Initialise ()
	{

	}

	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}
	
	public override void OnButtonPress()
	{
		// Casts a ray from the UI camera through the pointer and acts on the name of the first
		// collider hit. A miss or an unknown name does nothing.
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			string buttonName = hit.collider.gameObject.name;
			switch (buttonName)
			{
				case "Button_Back":
					CUIManager.SetActiveScreen("MainMenu", .200f, .200f, false, false);
							break;
				case "Button_Credits":
					Debug.Log("Credits");
					CUIManager.SetActiveScreen("Credits", 0.2f, 0.2f, false, false);
							break;
				case "Button_Help":
					CUIManager.SetActiveScreen("Help", 0.2f, 0.2f, false, false);
							break;
				// The social buttons open pages outside the app with Application.OpenURL instead
				// of changing screen.
				case "Button_Twitter":
					Application.OpenURL("http://twitter.com/aurochdigital");
							break;
				case "Button_Facebook":
					Application.OpenURL("https://www.facebook.com/IxrevioDigital");
							break;
				default:
							break;
			}
		}
	}
}
