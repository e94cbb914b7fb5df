/*
 * Announcement screen whose Cancel and Continue buttons only write to the log; neither changes the
 * screen or the game state.
 */
using UnityEngine;

using Pathfinding.Serialization.JsonFx;

public class CAnnouncementScreen : CGameScreen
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
		// The name of the collider under the pointer picks the action, as on the other screens.
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			string buttonName = hit.collider.gameObject.name;
			switch (buttonName)
			{
				case "Button_Cancel":
					Debug.Log("Cancel");
							break;
				case "Button_Continue":
					Debug.Log("Continue");
					break;
				default:
							break;
			}
		}
	}
}
