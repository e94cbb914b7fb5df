/*
 * A yes/no confirmation overlay. Initialise finds the message label and two button captions under
 * a fixed child path and clears both callbacks. Callers then set the text, the captions and the
 * confirm and cancel delegates through the write-only properties. When a click's raycast hits
 * Button_Yes or Button_No, the matching delegate runs if one is set, and the Confirm overlay is
 * then hidden.
 */
using System;
using UnityEngine;

public class CConfirmOverlay : CGameScreen 
{
	private UILabel mpText;
	private UILabel mpConfirm;
	private UILabel mpCancel;
	
	public ConfirmAction mdConfirm;
	public CancelAction mdCancel;
		
	public CConfirmOverlay()
	{

	}

	#region Getters and setters
	public string ConfirmText
	{
		set { mpConfirm.text = value; }
	}
	public string CancelText
	{
		set { mpCancel.text = value; }
	}
	public string Text
	{
		set { mpText.text = value; }
	}
	
	public ConfirmAction Confirm
	{
		set { mdConfirm = value; }
	}
	public CancelAction Cancel
	{
		set { mdCancel = value; }
	}
	#endregion
	
	#region Enable/Disable Volume
	void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}
	#endregion
	
	#region Initialisation and Setup
	
	public override void Initialise()
	{
		// The text setters write into labels found here, so they must not be used before
		// Initialise has run.
		Transform pOverwriteTransform = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Overwrite");
		
		// Get text objects
		mpText = pOverwriteTransform.FindChild("Text_Overwrite").GetComponent<UILabel>();
		mpConfirm = pOverwriteTransform.FindChild("Button_Yes").FindChild("Text_Yes").GetComponent<UILabel>();
		mpCancel = pOverwriteTransform.FindChild("Button_No").FindChild("Text_No").GetComponent<UILabel>();
		
		// Action delegates
		mdConfirm = null;
		// Delegates are not cleared after a press; only Initialise resets them, so a callback
		// stays in place until the caller replaces it.
		mdCancel = null;
	}

	#endregion
	
	public delegate void ConfirmAction();
	public delegate void CancelAction();
	
	#region Button Press Functions
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity))
		{
			switch (pHit.collider.gameObject.name)
			{
				case "Button_Yes":
					if(mdConfirm != null)
						mdConfirm();
					// The overlay hides whether or not a delegate was set, so a press with no
					// callback still closes it.
					CUIManager.HideOverlay("Confirm", 0.05f);
				break;
				case "Button_No":
					if(mdCancel != null)
						mdCancel();
					CUIManager.HideOverlay("Confirm", 0.05f);
				break;
					
			}
		}
	}
	#endregion
}
