/*
 * Drives the in-game HUD. Initialise looks up every label, sprite and button by fixed child paths
 * under GUILayer and caches them, and the Set methods then write game values into those widgets.
 * Up to four context action buttons are held in parallel arrays. SetActions animates the old set
 * out and stores the new actions, and Update waits out a timer before animating the new set in and
 * labelling it. OnButtonPress maps the name of the object under the mouse to pausing, opening the
 * equipment screen, or running a stored action. Poison and radiation markers slide between two
 * locators, and while they overlap Update alternates which one is visible each second.
 */
using UnityEngine;

public class CUIScreen : CGameScreen
{

	// -- Private --

	// Interface
	private UILabel		mpWounds;
	private UILabel		mpHtH;
	private UILabel		mpMarksman;
	private UILabel		mpReflex;
	private UILabel		mpSkill;
	private UILabel		mpTime;
	private UISprite	mpTimeSun;
	private UILabel		mpEndurance;
	private GameObject	mpPoison;
	private GameObject	mpRadiation;
	private UISprite	mpPoisonSprite;
	private UISprite	mpRadiationSprite;
	private UILabel		mpPoisonText;
	private UILabel		mpRadiationText;
	private GameObject	mpMoon;		// reference to the moon panel
	private Vector3		mMoonStart;	// the position the moon starts at
	private Vector3		mMoonEnd;	// the position the moon ends up at
	/// <summary>
	/// Only the r, g and b parts are ever changed, so alpha stays at 1 from Color.white.
	/// </summary>
	private Color		mpModColor = Color.white;
	public GameObject	mpEquipmentScreenButton;

	// The buttons on the right
	private Transform		mpButtonParent;
	/// <summary>
	/// Index i holds Button_(i+1), and mlActions[i] is the action that button triggers, so the two
	/// arrays must stay in step.
	/// </summary>
	private GameObject[]	mpButtons;
	private EActionType[]	mlActions;

	// Button count
	private int		  	mnActionNum;

	// The time before the new buttons should fade in
	private float	  	mfAnimationOutTimer;

	// The timer for the icon switching between the two weapons
	private float		mfIconTimer;

	// Whether the icons are currently colliding
	private bool		mbColliding;

	// The start and end points for the endurance icons
	Transform			mEnduranceStart;
	/// <summary>
	/// Both locators are read as world positions; the poison and radiation markers are placed by
	/// interpolating between them.
	/// </summary>
	Transform			mEnduranceEnd;

	// -- Overrides --

	public override void Initialise()
	{

		// Every lookup uses FindChild by exact name, so renaming an object in the hierarchy makes
		// the chain return null and the next call throw.
		Transform GUILayer					= transform.FindChild("GUILayer");



		Transform AnchorTop					= GUILayer.FindChild("Anchor - Top");

		mpWounds							= AnchorTop.FindChild("Wounds").FindChild("Stat_Wounds").FindChild("Text_Wounds").gameObject.GetComponent<UILabel>();
		mpHtH								= AnchorTop.FindChild("HtH").FindChild("Stat_HtH").FindChild("Text_HtH").gameObject.GetComponent<UILabel>();
		mpMarksman							= AnchorTop.FindChild("Marksman").FindChild("Stat_Marksman").FindChild("Text_Marksman").gameObject.GetComponent<UILabel>();
		mpReflex							= AnchorTop.FindChild("Reflex").FindChild("Stat_Reflex").FindChild("Text_Reflex").gameObject.GetComponent<UILabel>();

		Transform AnchorTopLeft				= GUILayer.FindChild("Anchor - TopLeft");

		mpSkill								= AnchorTopLeft.FindChild("Skill").FindChild("Text_Skill").gameObject.GetComponent<UILabel>();
		mpTime								= AnchorTopLeft.FindChild("Clock").FindChild("Text_Time").gameObject.GetComponent<UILabel>();

		Transform AnchorBottomRight				= GUILayer.FindChild("Anchor - BottomRight");

		mpEndurance							= AnchorBottomRight.FindChild("Endurance").FindChild("Text_Endurance").gameObject.GetComponent<UILabel>();

		Transform AnchorBottomLeft          = GUILayer.FindChild("Anchor - BottomLeft");

		mpPoison							= AnchorBottomLeft.FindChild("Venom").gameObject;
		mpRadiation							= AnchorBottomLeft.FindChild("Radiation").gameObject;

		mpPoisonText						= mpPoison.transform.FindChild("Text_Venom").GetComponent<UILabel>();
		mpRadiationText						= mpRadiation.transform.FindChild("Text_Radiation").GetComponent<UILabel>();

		mpPoisonSprite						= mpPoison.transform.FindChild("Icon_Venom").GetComponent<UISprite>();
		mpRadiationSprite					= mpRadiation.transform.FindChild("Icon_Radiation").GetComponent<UISprite>();

		// find the widget for the moon
		Transform clockPanel				= GUILayer.FindChild("Anchor - TopLeft").FindChild("Clock").FindChild("Clock_Panel");
		mpMoon								= clockPanel.FindChild("Moon").gameObject;
		// get the position the moon starts at
		mMoonStart							= clockPanel.FindChild("Sun").localPosition;
		// The moon takes the sun's local x and y but one unit less in z.
		mMoonStart.z--;
		mpMoon.transform.localPosition		= mMoonStart;





		// Right Anchor
		Transform AnchorRight				= GUILayer.FindChild("Anchor - TopRight");

		mpEquipmentScreenButton				= AnchorRight.FindChild("Button_Equipment").gameObject;
     	// Disabling through UIButton turns off its collider, so the raycast in OnButtonPress
     	// cannot hit this button, and the button is tinted with its disabled colour.
     	mpEquipmentScreenButton.GetComponent<UIButton>().isEnabled = false;


		// buttons anchor
		mpButtonParent = GUILayer.FindChild("Anchor - Right").FindChild("Buttons");
		mpButtons = new GameObject[4];
		mlActions = new EActionType[4];
		for (int i = 0; i < 4; ++i)
		{
			// set all the buttons up
			mpButtons[i] = mpButtonParent.FindChild("Button_" + (i+1).ToString()).gameObject;
		}


		mfIconTimer = 0.0f;
		mbColliding = false;

		// Lower anchors
		Transform AnchorBL					= GUILayer.FindChild("Anchor - BottomLeft");
		Transform AnchorBR					= GUILayer.FindChild("Anchor - BottomRight");

		mEnduranceStart						= AnchorBL.FindChild("Locator01");
		mEnduranceEnd						= AnchorBR.FindChild("Locator02");

		// Both markers begin at the start locator, which is the position for a value of zero.
		mpPoison.transform.position			= mEnduranceStart.position;
		mpRadiation.transform.position		= mEnduranceStart.position;
	}

	public void OnEnable()
	{

		// Stops button clicks from making a noise before you've got to the main menu
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

	}


	public override void OnEntry()
	{
		// With no stored actions and a count of zero, the next SetActions plays no Out animations
		// and waits only its 0.1 s margin.
		mlActions[0] = EActionType.AT_None;
		mlActions[1] = EActionType.AT_None;
		mlActions[2] = EActionType.AT_None;
		mlActions[3] = EActionType.AT_None;
		mfAnimationOutTimer = 0.0f;
		mnActionNum = 0;

	}

	public override void OnButtonPress()
	{
		// raycast from the camera
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		// check if there's a hit
		if (Physics.Raycast(ray, out hit))
		{
			// The hit object's name picks the response, and any other name does nothing. An
			// AT_None slot still passes AT_None to DoAction.
			switch (hit.collider.gameObject.name)
			{
				case "Button_Pause":
					CGameManager.SetPaused(true);
					CUIManager.SetActiveScreen("Pause");
					break;

				case "Button_Equipment":
					CEquipmentSelectionScreen equipmentScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();

					// need to pass through player equipment,
					// we need to set up the equipment screen for lockdown mode
					equipmentScreen.CardSelect(CGameManager.mpGame.Equipment);
					equipmentScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_Default", CLocalisationManager.ETextType.EAllText);
					CUIManager.SetActiveScreen("EquipmentSelection");

					equipmentScreen.SetOptions(false,false,true, false, false, EGameState.GS_None);
					break;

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

	/// <summary>
	/// Runs every frame for two independent jobs: finishing a pending button swap and alternating
	/// overlapping markers.
	/// </summary>
	private void Update()
	{

		// The timer is positive only after SetActions, so the In animations and labels are applied
		// once, on the frame it crosses zero.
		if (mfAnimationOutTimer > 0)
		{
			mfAnimationOutTimer-=Time.deltaTime;
			if (mfAnimationOutTimer <= 0)
			{
				// now safe to animate!
				for (int i = 0; i < 4; ++i)
				{
					// get the label for that button
					Transform label = mpButtons[i].transform.FindChild("Text_Button");
					// Empty slots get no In animation, so they keep their Out pose with blank
					// text.
					if (mlActions[i] == EActionType.AT_None)
					{
						// it shouldn't have any text so clear it
						label.GetComponent<UILabel>().text = string.Empty;
					}
					else
					{
						mpButtons[i].GetComponent<Animation>().Play("Button_" + (i+1).ToString() + "_In");
						// The action's enum value indexes mActionNameLookup to get the
						// localisation key for the label.
						label.GetComponent<UILabel>().text = CLocalisationManager.GetText(CGameManager.mActionNameLookup[(int)mlActions[i]], CLocalisationManager.ETextType.EAllText);
					}
				}
			}
		}

		// if the icon's colliding
		if (mbColliding == true)
		{
			// flip them back and forth
			mfIconTimer += Time.deltaTime;
			// The timer wraps into [0, 2). The first second shows radiation and the second shows
			// poison; for example, 1.3 s shows poison.
			if (mfIconTimer > 2.00F)
			{
				mfIconTimer -= 2.00F;
			}
			if (mfIconTimer > 1.00F)
			{
				// The swap happens only when the wanted icon is hidden, so the alphas are written
				// once per flip rather than every frame.
				if (mpPoisonSprite.alpha == 0)
				{
					mpPoisonSprite.alpha = 1;
					mpRadiationSprite.alpha = 0;
					mpPoisonText.alpha = 1;
					mpRadiationText.alpha = 0;
				}
			}
			else
			{
				if (mpRadiationSprite.alpha == 0)
				{
					mpPoisonSprite.alpha = 0;
					mpRadiationSprite.alpha = 1;
					mpPoisonText.alpha = 0;
					mpRadiationText.alpha = 1;
				}
			}

		}
	}

	// -- Interface --
	public void SetActions(EActionType eType1, EActionType eType2, EActionType eType3, EActionType eType4, bool tutorial = false)
	{
		// Only the buttons counted by the previous call are animated out.
		for (int i = 0; i < mnActionNum; ++i)
		{
			// play all the my old actions out.
			mpButtons[i].GetComponent<Animation>().Play("Button_" + (i+1).ToString() + "_Out");
		}
		// set the timer so we know when we can animate the new ones in.
		mfAnimationOutTimer = ((mlActions[0] == EActionType.AT_None) ? 0.0f : mpButtons[0].GetComponent<Animation>().clip.length) + 0.1f;
		// The timer above must read the old mlActions[0] before it is overwritten here. If button
		// 0's clip lasts 0.5 s, the new buttons appear after 0.6 s; after an empty set they appear
		// after 0.1 s.
		mlActions[0] = eType1;
		mlActions[1] = eType2;
		mlActions[2] = eType3;
		mlActions[3] = eType4;


		// mnActionNum counts the actions before the first AT_None. For (A, None, B, None) it is 1,
		// so B is not counted and gets no glow.
		mnActionNum = -1;
		for (int i = 0; i < 4; ++i)
		{
			// total the number of actions
			if (mlActions[i] == EActionType.AT_None)
			{
				mnActionNum = i;
				break;
			}

			// enable or disable the glow for this button depeing on whether we're
			// in a tutorial or not
			mpButtons[i].transform.FindChild("Glow").gameObject.SetActive(tutorial);

		}
		// A value of -1 means no AT_None was found, so all four buttons are active.
		if (mnActionNum == -1)
		{
			mnActionNum = 4;
		}

		for (int i = mnActionNum; i < 4; ++i)
		{
			// clear the glow for any inactive buttons
			mpButtons[i].transform.FindChild("Glow").gameObject.SetActive(false);
		}



	}

	public void ResetAllButtons()
	{
		for (int i = 0; i < mnActionNum; ++i)
		{
			// Poses each active button at time zero of its In clip without playing the clip.
			mpButtons[i].SampleAnimation(mpButtons[i].animation["Button_" + (i+1).ToString() + "_In"].clip, 0);
		}


	}

	public void SetWounds(int wounds, int max)
	{
		// For example, 3 and 5 give "3/5".
		mpWounds.text = wounds.ToString() + @"/" + max.ToString();
	}

	public void SetHtH(int hth)
	{
		mpHtH.text = hth.ToString();
	}

	public void SetMarksman(int marksman)
	{
		// Positive values get a '+', while zero and negatives print as they are: 2 gives "+2" and
		// -1 gives "-1".
		if(marksman>0)
		mpMarksman.text = "+" + marksman.ToString();
		else
		mpMarksman.text = marksman.ToString();


	}

	public void SetReflex(int reflex)
	{
		mpReflex.text = reflex.ToString();
	}

	public void SetSkill(string skill)
	{
		mpSkill.text = CLocalisationManager.GetText(skill, CLocalisationManager.ETextType.EAllText);
	}

	public void SetTime(int timeTicks)
	{
		// change the opacity of the display based on the time
		if (timeTicks >= 60)
		{
			// From tick 60 the moon fades linearly: 60 gives 1, 90 gives 0.5 and 120 gives 0.
			float opacity = 1.0f - ((float)(timeTicks - 60) / 60.0f); 
			mpMoon.GetComponent<UISprite>().alpha = opacity;
		}
		else
		{
			mpMoon.GetComponent<UISprite>().alpha = 1.0f;
		}
		
		
		// Each tick is half an hour, so 15 gives "07:30" and 20 gives "10:00".
		int hours = timeTicks / 2;
		string minutes = ((timeTicks%2) == 1) ? "30" : "00";
		mpTime.text = ((hours < 10)?"0" + hours.ToString() : hours.ToString()) + ":" + minutes;
		// The same string is also stored in CGameManager.mpTime.
		CGameManager.mpTime = ((hours < 10)?"0" + hours.ToString() : hours.ToString()) + ":" + minutes;
	}
	
	public void SetEndurance(int endurance)
	{
		mpEndurance.text = endurance.ToString();
	}
	
	public void SetPoison(int poison, int endurance)
	{
		// work out the position
		float pos = (float)poison/(float)endurance;
		// Vector3.Lerp clamps the fraction to 0–1. Poison 3 of endurance 12 puts the marker a
		// quarter of the way along, and any value at or above endurance pins it to the end
		// locator.
		mpPoison.transform.position = Vector3.Lerp(mEnduranceStart.position, mEnduranceEnd.position, pos);
		mpPoisonText.text = poison.ToString();
		
		// check if the icons are colliding
		if (Mathf.Abs(mpPoison.transform.localPosition.x - mpRadiation.transform.localPosition.x) < 100.00F)
		{
			// set their icons to be one each for now
			mpPoisonSprite.alpha = 1.00F;
			// The marker just updated is the one left visible, and Update takes over the
			// alternation while mbColliding is set.
			mpRadiationSprite.alpha = 0F;
			mpPoisonText.alpha = 1.00F;
			mpRadiationText.alpha = 0F;
			// set us to work out who's in front
			mbColliding = true;
		}
		else
		{
			mpPoisonSprite.alpha = 1.00F;
			mpRadiationSprite.alpha = 1.00F;
			mpPoisonText.alpha = 1.00F;
			mpRadiationText.alpha = 1.00F;
			// Once the markers are apart, alternation stops and both are shown.
			mbColliding = false;
		}		
		
	}
	
	public void SetRadiation(int radiation, int endurance)
	{
		// work out the position
		float pos = (float)radiation/(float)endurance;
		mpRadiation.transform.position = Vector3.Lerp(mEnduranceStart.position, mEnduranceEnd.position, pos);
		mpRadiationText.text = radiation.ToString();
		
		// check if the icons are colliding
		if (Mathf.Abs(mpPoison.transform.localPosition.x - mpRadiation.transform.localPosition.x) < 100.00F)
		{
			// set their icons to be one each for now
			mpPoisonSprite.alpha = 0F;
			// This mirrors SetPoison, except that radiation is the icon left visible on overlap.
			mpRadiationSprite.alpha = 1.00F;
			mpPoisonText.alpha = 0F;
			mpRadiationText.alpha = 1.00F;
			// set us to work out who's in front
			mbColliding = true;
		}
		else
		{
			mpPoisonSprite.alpha = 1.00F;
			mpRadiationSprite.alpha = 1.00F;
			mpPoisonText.alpha = 1.00F;
			mpRadiationText.alpha = 1.00F;
			mbColliding = false;
		}	
	}
	
	public void SetHtHModifier(int HtHMod)
	{
		// The label is looked up by path on every call rather than cached in Initialise.
		Transform HtHModifierTransform = transform.FindChild("GUILayer").FindChild("Anchor - Top").FindChild("HtH").FindChild("Stat_HtH").FindChild("Text_HtH_Modifier");
		
		string HtHModifierString = string.Empty;
		if(HtHMod > 0)
		{
			HtHModifierString = "+" + HtHMod.ToString();
			// Positive values show green (22, 221, 54) and negative values red (221, 22, 22), each
			// divided by 255 into Color's 0–1 range. Zero shows white with empty text.
			mpModColor.r = 22.00F / 255.00F;
			mpModColor.g = 221.00F / 255.00F;
			mpModColor.b = 54.00F / 255.00F;
		}
		else if (HtHMod < 0)
		{
			HtHModifierString = HtHMod.ToString();
			mpModColor.r = 221.00F / 255.00F;
			mpModColor.g = 22.00F / 255.00F;
			mpModColor.b = 22.00F / 255.00F;
		}
		else
		{
			HtHModifierString = string.Empty;
			mpModColor.r = 1.00F;
			mpModColor.g = 1.00F;
			mpModColor.b = 1.00F;
		}
		HtHModifierTransform.GetComponent<UILabel>().color = mpModColor;
		HtHModifierTransform.GetComponent<UILabel>().text = HtHModifierString;		
	}
	
	public void SetStatHighlight(string statName)
	{
		Transform GUILayerTransform = transform.FindChild("GUILayer");
		// statName is a '/'-separated path below GUILayer. For example, "Anchor - Top/HtH" walks
		// to HtH and turns on its Glow child.
		string[] statNames = statName.Split(new char[]{'/'});
		for(int i = 0; i < statNames.Length; i++)
		{
			GUILayerTransform = GUILayerTransform.FindChild(statNames[i]);	
		}
		GUILayerTransform.FindChild("Glow").gameObject.SetActive(true);
	}
	
	public void ClearStatHighlights()
	{
		// Turns off the Glow children that SetStatHighlight may have enabled, using fixed paths.
		Transform AnchorTop					= transform.FindChild("GUILayer").FindChild("Anchor - Top");
		AnchorTop.FindChild("HtH").FindChild("Glow").gameObject.SetActive(false);
		AnchorTop.FindChild("Marksman").FindChild("Glow").gameObject.SetActive(false);
		AnchorTop.FindChild("Reflex").FindChild("Glow").gameObject.SetActive(false);
		AnchorTop.FindChild("Wounds").FindChild("Glow").gameObject.SetActive(false);

		Transform AnchorBottomRight			= transform.FindChild("GUILayer").FindChild("Anchor - BottomRight");
		AnchorBottomRight.FindChild("Endurance").FindChild("Glow").gameObject.SetActive(false);

		Transform AnchorBottom				= transform.FindChild("GUILayer").FindChild("Anchor - Bottom");
		AnchorBottom.FindChild("Endurance").FindChild("Glow").gameObject.SetActive(false);


		Transform AnchorTopLeft				= transform.FindChild("GUILayer").FindChild("Anchor - TopLeft");
		AnchorTopLeft.FindChild("Skill").FindChild("Glow").gameObject.SetActive(false);

		Transform ClockAnchor				= transform.FindChild("GUILayer").FindChild("Anchor - TopLeft");
		ClockAnchor.FindChild("Clock").FindChild("Glow").gameObject.SetActive(false);
	}
}
