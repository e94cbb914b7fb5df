/*
 * Character creation overlay that restores button sound volume when enabled and, when a click's
 * raycast hits the object named Button_Next, hides the CharacterCreation overlay over 0.5 seconds.
 */
using UnityEngine;

public class CCharacterCreationOverlay : CGameScreen 
{
	public CCharacterCreationOverlay()
	{

	}
	
	public override void Initialise()
	{

	}


	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}

	
	
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity))
		{
			switch (pHit.collider.gameObject.name)
			{
				case "Button_Next":
					CUIManager.HideOverlay("CharacterCreation", 0.5f);
				break;
			}
			
			
		}
	}
}
