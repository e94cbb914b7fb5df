/*
 * Chooses between high- and low-resolution art when the scene starts. It points each NGUI
 * reference atlas and reference font set in the inspector at a replacement prefab loaded from
 * Resources. Awake checks the screen's pixel count once, sets isHD, and then runs one of two
 * branches. The branches differ only in the HD or SD folder and file suffix of each path. Widgets
 * bound to a reference object draw from its replacement, so this Awake has to finish before those
 * widgets need their art. The five atlases and four fonts all go through the same clear, load and
 * assign steps, and the private GameObject fields keep the loaded prefabs.
 */
using UnityEngine;
using System;
/// <summary>
/// Class Object: ResolutionSwitchController
/// </summary>
public class ResolutionSwitchController : MonoBehaviour 
{
	/// <summary>
	/// The reference atlas game.
	/// </summary>
	public UIAtlas ReferenceAtlasGame;
	/// <summary>
	/// The replacement atlas game.
	/// </summary>
	GameObject ReplacementAtlasGame;
	/// <summary>
	/// The reference atlas general.
	/// </summary>
	public UIAtlas ReferenceAtlasGeneral;
	/// <summary>
	/// The replacement atlas general.
	/// </summary>
	GameObject ReplacementAtlasGeneral;

	/// <summary>
	/// The reference atlas card.
	/// </summary>
	public UIAtlas ReferenceAtlasCard;
	/// <summary>
	/// The replacement atlas card.
	/// </summary>
	GameObject ReplacementAtlasCard;

	/// <summary>
	/// The reference atlas cctv.
	/// </summary>
	public UIAtlas ReferenceAtlasCCTV;
	/// <summary>
	/// The replacement atlas cctv.
	/// </summary>
	GameObject ReplacementAtlasCCTV;

	/// <summary>
	/// The reference atlas user interface.
	/// </summary>
	public UIAtlas ReferenceAtlasUI;
	/// <summary>
	/// The replacement atlas user interface.
	/// </summary>
	GameObject ReplacementAtlasUI;

	/// <summary>
	/// The reference font calibri42.
	/// </summary>
	public UIFont ReferenceFontCalibri42;
	/// <summary>
	/// The replacement font calibri42.
	/// </summary>
	GameObject ReplacementFontCalibri42;
	
	/// <summary>
	/// The reference font calibri64.
	/// </summary>
	public UIFont ReferenceFontCalibri64;
	/// <summary>
	/// The replacement font calibri64.
	/// </summary>
	GameObject ReplacementFontCalibri64;
	
	/// <summary>
	/// The reference font ds digital110.
	/// </summary>
	public UIFont ReferenceFontDSDigital110;
	/// <summary>
	/// The replacement font ds digital110.
	/// </summary>
	GameObject ReplacementFontDSDigital110;
	
	/// <summary>
	/// The reference font spy agency.
	/// </summary>
	public UIFont ReferenceFontSpyAgency;
	/// <summary>
	/// The replacement font spy agency.
	/// </summary>
	GameObject ReplacementFontSpyAgency;


	public bool disableInEditor=true;
	
	/// <summary>
	/// Whether the device is HD or SD
	/// </summary>
	bool isHD=true;
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){

		// The split is on total pixel count, not on either side: 800x600 gives exactly 480000 and
		// stays HD, while 800x480 gives 384000 and drops to SD. Orientation makes no difference
		// because only the product is tested.
		if(Screen.width*Screen.height < 480000)
		{
			isHD = false;
		}

		// Logs the chosen tier once before any asset loads, so the log shows which branch ran even
		// if a later load fails.
		if(isHD){Debug.Log("HD Textures");}else{Debug.Log("SD Textures");}
		if(isHD){Debug.Log("Setting texture to HD");

			// Each asset follows three steps: clear the old replacement, load this tier's prefab,
			// then assign the component found on it. The path is relative to a Resources folder
			// and has no file extension. If nothing loads there, or the object is not a
			// GameObject, the as cast gives null and the GetComponent call two lines down throws,
			// which leaves every later asset in this branch unswitched.
			ReferenceAtlasCard.replacement = null;
			ReplacementAtlasCard =Resources.Load("Atlases/Cards/HD/Atlas/Atlas_Card_HD") as GameObject;
			// GetComponent returns null when the prefab has no UIAtlas, so the reference is left
			// with no replacement instead of throwing.
			ReferenceAtlasCard.replacement=ReplacementAtlasCard.GetComponent<UIAtlas>();
		
			// Logs the reference and the loaded prefab as a pair, so a missing or wrong asset can
			// be spotted by name in the console.
			Debug.Log("Reference Atlas = "+ReferenceAtlasCard);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasCard);

			// The CCTV atlas is switched second; the order across atlases has no dependency, since
			// each reference is set on its own.
			ReferenceAtlasCCTV.replacement = null;
			ReplacementAtlasCCTV =Resources.Load("Atlases/CCTV_FX/HD/Atlas/Atlas_CCTV_FX_HD") as GameObject;
			ReferenceAtlasCCTV.replacement=ReplacementAtlasCCTV.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasCCTV);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasCCTV);

			ReferenceAtlasGame.replacement = null;
			ReplacementAtlasGame =Resources.Load("Atlases/Background_Game/HD/Atlas/Atlas_Background_Game_HD") as GameObject;
			ReferenceAtlasGame.replacement=ReplacementAtlasGame.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasGame);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasGame);

			ReferenceAtlasGeneral.replacement = null;
			ReplacementAtlasGeneral =Resources.Load("Atlases/Background_General/HD/Atlas/Atlas_Background_General_HD") as GameObject;
			ReferenceAtlasGeneral.replacement=ReplacementAtlasGeneral.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasGeneral);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasGeneral);
			
			ReferenceAtlasUI.replacement = null;
			ReplacementAtlasUI =Resources.Load("Atlases/UI_Main/HD/Atlas/Atlas_UI_Main_HD") as GameObject;
			ReferenceAtlasUI.replacement=ReplacementAtlasUI.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasUI);	
			Debug.Log("Replacement Atlas = "+ReplacementAtlasUI);

			// Fonts use the same steps as the atlases but take a UIFont component from the loaded
			// prefab. HD font prefabs live under Fonts/HD/Source.
			ReferenceFontCalibri42.replacement = null;
			ReplacementFontCalibri42 = Resources.Load("Fonts/HD/Source/Font_Calibri_42_Bold_HD") as GameObject;
			ReferenceFontCalibri42.replacement = ReplacementFontCalibri42.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontCalibri42);
			Debug.Log("Replacement Atlas = "+ReplacementFontCalibri42);

			ReferenceFontCalibri64.replacement = null;
			ReplacementFontCalibri64 = Resources.Load("Fonts/HD/Source/Font_Calibri_64_Bold_HD") as GameObject;
			ReferenceFontCalibri64.replacement = ReplacementFontCalibri64.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontCalibri64);
			Debug.Log("Replacement Atlas = "+ReplacementFontCalibri64);
			
			ReferenceFontDSDigital110.replacement = null;
			ReplacementFontDSDigital110 = Resources.Load("Fonts/HD/Source/Font_DSDigital_110_HD") as GameObject;
			ReferenceFontDSDigital110.replacement = ReplacementFontDSDigital110.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontDSDigital110);
			Debug.Log("Replacement Atlas = "+ReplacementFontDSDigital110);

			ReferenceFontSpyAgency.replacement = null;
			ReplacementFontSpyAgency = Resources.Load("Fonts/HD/Source/Font_SpyAgencyCondensed_80_HD") as GameObject;
			ReferenceFontSpyAgency.replacement = ReplacementFontSpyAgency.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontSpyAgency);
			Debug.Log("Replacement Atlas = "+ReplacementFontSpyAgency);
		}
		else{
			// The SD branch mirrors the HD one step by step, with only the folder and the _SD
			// suffix changed. Any asset added to one branch needs a matching entry here, or it
			// will not be switched on low-resolution screens.
			Debug.Log("Setting texture to SD");
			// Clearing first matches the HD branch, so each reference ends with exactly the SD
			// replacement loaded below.
			ReferenceAtlasCard.replacement = null;
			ReplacementAtlasCard =Resources.Load("Atlases/Cards/SD/Atlas/Atlas_Card_SD") as GameObject;
			ReferenceAtlasCard.replacement=ReplacementAtlasCard.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasCard);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasCard);
			ReferenceAtlasCCTV.replacement = null;
			ReplacementAtlasCCTV =Resources.Load("Atlases/CCTV_FX/SD/Atlas/Atlas_CCTV_FX_SD") as GameObject;
			ReferenceAtlasCCTV.replacement=ReplacementAtlasCCTV.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasCCTV);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasCCTV);
			ReferenceAtlasGame.replacement = null;
			ReplacementAtlasGame =Resources.Load("Atlases/Background_Game/SD/Atlas/Atlas_Background_Game_SD") as GameObject;
			ReferenceAtlasGame.replacement=ReplacementAtlasGame.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasGame);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasGame);
			ReferenceAtlasGeneral.replacement = null;
			ReplacementAtlasGeneral =Resources.Load("Atlases/Background_General/SD/Atlas/Atlas_Background_General_SD") as GameObject;
			ReferenceAtlasGeneral.replacement=ReplacementAtlasGeneral.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasGeneral);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasGeneral);
			ReferenceAtlasUI.replacement = null;
			ReplacementAtlasUI =Resources.Load("Atlases/UI_Main/SD/Atlas/Atlas_UI_Main_SD") as GameObject;
			ReferenceAtlasUI.replacement=ReplacementAtlasUI.GetComponent<UIAtlas>();
			Debug.Log("Reference Atlas = "+ReferenceAtlasUI);
			Debug.Log("Replacement Atlas = "+ReplacementAtlasUI);
			
			// Font replacements follow all five atlases here too: Calibri 42, Calibri 64,
			// DSDigital 110, then SpyAgency. SD font prefabs live under Fonts/SD/Source.
			ReferenceFontCalibri42.replacement = null;
			ReplacementFontCalibri42 = Resources.Load("Fonts/SD/Source/Font_Calibri_42_Bold_SD") as GameObject;
			ReferenceFontCalibri42.replacement = ReplacementFontCalibri42.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontCalibri42);
			Debug.Log("Replacement Atlas = "+ReplacementFontCalibri42);
			
			ReferenceFontCalibri64.replacement = null;
			ReplacementFontCalibri64 = Resources.Load("Fonts/SD/Source/Font_Calibri_64_Bold_SD") as GameObject;
			ReferenceFontCalibri64.replacement = ReplacementFontCalibri64.GetComponent<UIFont>();

			Debug.Log("Reference Atlas = "+ReferenceFontCalibri64);
			Debug.Log("Replacement Atlas = "+ReplacementFontCalibri64);
			
			ReferenceFontDSDigital110.replacement = null;
			ReplacementFontDSDigital110 = Resources.Load("Fonts/SD/Source/Font_DSDigital_110_SD") as GameObject;
			ReferenceFontDSDigital110.replacement = ReplacementFontDSDigital110.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontDSDigital110);
			Debug.Log("Replacement Atlas = "+ReplacementFontDSDigital110);

			ReferenceFontSpyAgency.replacement = null;
			// This is the last asset switched, so a load failure anywhere above stops the method
			// before this font is reached.
			ReplacementFontSpyAgency = Resources.Load("Fonts/SD/Source/Font_SpyAgency_Condensed_80_SD") as GameObject;
			ReferenceFontSpyAgency.replacement = ReplacementFontSpyAgency.GetComponent<UIFont>();
			
			Debug.Log("Reference Atlas = "+ReferenceFontSpyAgency);
			Debug.Log("Replacement Atlas = "+ReplacementFontSpyAgency);
		}
	}
}
