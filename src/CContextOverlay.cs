/*
 * A four-button context menu whose buttons trigger game actions. SetActions plays the out
 * animation on buttons that held an action, stores the four new actions and starts a timer. When
 * that timer runs out, Update plays the in animation and sets localised text on buttons that have
 * an action, and blanks the rest. A raycast click on Button_1 to Button_4 passes that slot's
 * stored action to CGameManager.DoAction. Initialise must run before OnEntry or SetActions, since
 * it creates the arrays they write into.
 */
using System;
using UnityEngine;

public class CContextOverlay : CGameScreen 
{
	private Transform mpButtonParent;
	private GameObject[] mpButtons;
	private EActionType[] mlActions;
	
	private int mnActionNum;
	
	/// <summary>
	/// Seconds left before the new button set is shown; zero or below means no swap is pending.
	/// </summary>
	private float mfAnimationOutTimer;
	
	public CContextOverlay()
	{
		

	}
	
	public override void Initialise()
	{
		Transform pGUILayer = transform.FindChild("GUILayer");
		mpButtonParent = pGUILayer.FindChild("Anchor - Right").FindChild("Buttons");
		
		mpButtons = new GameObject[4];
		mlActions = new EActionType[4];

		for (int i = 0; i < 4; i++)
		{
			mpButtons[i] = mpButtonParent.FindChild("Button_" + (i + 1)).gameObject;
		}
	}
	
	#region Enable/Disable Volume
	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}
	#endregion



	public override void OnEntry()
	{
		mlActions[0] = EActionType.AT_None;
		mlActions[1] = EActionType.AT_None;
		mlActions[2] = EActionType.AT_None;
		mlActions[3] = EActionType.AT_None;
		
		mfAnimationOutTimer = 0.0f;
		
		mnActionNum = 0;
		
	}
	
	
	
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity))
		{
			switch (pHit.collider.gameObject.name)
			{
				case "Button_1":
					CGameManager.DoAction(mlActions[0]);
	
					break;
				
				case "Button_2":
					CGameManager.DoAction(mlActions[1]);
	
					break;
				
				case "Button_3":
					CGameManager.DoAction(mlActions[2]);
	
					break;
				
				case "Button_4":
					CGameManager.DoAction(mlActions[3]);
					
					break;
			}
			
			
		}
	}
	
	#region Update Loop
	
	void Update()
	{
		if(mfAnimationOutTimer > 0.0f)
		{
			mfAnimationOutTimer -= Time.deltaTime;
			
			// Reached once per SetActions call, on the frame the timer first drops to zero or
			// below.
			if(mfAnimationOutTimer <= 0.0f)
			{
				for (int i = 0; i < 4; i++)
				{
					Transform pButtonText = mpButtons[i].transform.FindChild("Text_Button");
					
					if(mlActions[i] != EActionType.AT_None)
					{
						mpButtons[i].GetComponent<Animation>().Play("Button_" + (i + 1) + "_In");
						pButtonText.GetComponent<UILabel>().text = CLocalisationManager.GetText(CGameManager.mActionNameLookup[(int)mlActions[i]], CLocalisationManager.ETextType.EAllText);
					}
					else
					{
						pButtonText.GetComponent<UILabel>().text = String.Empty;
					}
				}
			}
		}
	}
	
	#endregion
	
	#region Set and Reset Functions
	
	public void SetActions(EActionType eType1, EActionType eType2, EActionType eType3, EActionType eType4)
	{
		// Every button shown last time is animated out, including one after an empty slot.
		for (int i = 0; i < 4; i++)
		{
			if(mlActions[i] != EActionType.AT_None)
				mpButtons[i].GetComponent<Animation>().Play("Button_" + (i + 1) + "_Out");
		}
		
		// The wait comes only from button 1's clip. For example, a 0.5 s clip gives 0.6 s; if slot
		// 0 was empty the wait is only 0.1 s, even when later slots are animating out.
		mfAnimationOutTimer = (mlActions[0] != EActionType.AT_None ? mpButtons[0].GetComponent<Animation>().clip.length : 0.0f) + 0.1f;
				
		mlActions[0] = eType1;
		mlActions[1] = eType2;
		mlActions[2] = eType3;
		mlActions[3] = eType4;
		
		// Counts the actions before the first AT_None, e.g. (A, B, None, C) gives 2; ResetAllButtons
		// resets only those.
		mnActionNum = -1;
		
		for (int i = 0; i < 4; i++)
		{
			if(mlActions[i] == EActionType.AT_None)
			{
				mnActionNum = i;
				break;
			}
		}
		
		if(mnActionNum == -1)
			mnActionNum = 4;
		
	}
	

	public void ResetAllButtons()
	{
		for (int i = 0; i < mnActionNum; i++)
		{
			// Samples time zero of each button's in clip, posing the first mnActionNum buttons at
			// the clip's start frame without playing it.
			mpButtons[i].SampleAnimation(mpButtons[i].animation["Button_" + (i + 1) + "_In"].clip, 0.0f);
		}
	}
	#endregion

}
