/*
 * Builds the credits text once in Initialise. Three helpers each join a run of numbered
 * localisation keys into one block and store it in a field. The fields are then copied into three
 * body labels, and three title labels get each prefix's _1 key. A raycast click on Button_Back
 * returns to the About screen.
 */
using UnityEngine;

public class CCreditsScreen : CGameScreen 
{
	private string GW_Credits;
	private string OriginalGame_Credits;
	private string Ixrevio_Credits;
	
	public CCreditsScreen()
	{
		
	}
	
	public override void Initialise()
	{
		Transform pContentsTransform = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("Credits_Contents");
		
		// The helpers must run before the label assignments below, which read the fields they
		// fill.
		SetTextIxrevio("Credits_Ixrevio", "Ixrevio_Credits");
	    SetTextOriginalGame("Credits_OriginalGame", "OriginalGame_Credits");
		SetTextShort("Credits_GW", "GW_Credits");

	    // Labels 1-3 get the GW, Ixrevio and OriginalGame blocks in that order, matching
	    // the titles.
	    pContentsTransform.FindChild("Text_Credits_1").gameObject.GetComponent<UILabel>().text = GW_Credits;
		pContentsTransform.FindChild("Text_Credits_2").gameObject.GetComponent<UILabel>().text = Ixrevio_Credits;
        pContentsTransform.FindChild("Text_Credits_3").gameObject.GetComponent<UILabel>().text = OriginalGame_Credits;
		 
		// Titles use the _1 key of each prefix; the body helpers start at _2.
		pContentsTransform.FindChild("Text_Title_1").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Credits_GW_1", CLocalisationManager.ETextType.EAllText);
		pContentsTransform.FindChild("Text_Title_2").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Credits_Ixrevio_1", CLocalisationManager.ETextType.EAllText);
		pContentsTransform.FindChild("Text_Title_3").gameObject.GetComponent<UILabel>().text = CLocalisationManager.GetText("Credits_OriginalGame_1", CLocalisationManager.ETextType.EAllText);
        
	}
    
	#region Enable/Disable Volume
	public void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
	}
	#endregion
	
	void SetTextOriginalGame(string textParent, string textSet)
	{
	    for(var i=2; i < 15; i++){
			if(i == 2){
		    	// Keys are the prefix plus an index, so Credits_OriginalGame_2 through
		    	// Credits_OriginalGame_14 give thirteen lines. Each line is followed by a space, a
		    	// newline and a space, and the first assignment replaces whatever textSet held.
		    	textSet = CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
			else{
				textSet = textSet + CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
	    }
	    
	    // The result is stored in a field rather than returned, so Initialise reads
	    // OriginalGame_Credits after the call.
	    OriginalGame_Credits = textSet;
	}        
	void SetTextIxrevio(string textParent, string textSet)
	{
	    for(var i=2; i < 15; i++){
			if(i == 2){
		    	// Same joining as SetTextOriginalGame, over Credits_Ixrevio_2 to
		    	// Credits_Ixrevio_14.
		    	textSet = CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
			else{
				textSet = textSet + CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
	    }
	    
	    Ixrevio_Credits = textSet;
	}        
	/// <summary>
	/// Same joining as SetTextOriginalGame but only keys _2 to _5, four lines.
	/// </summary>
	void SetTextShort(string textParent, string textSet)
	{
	    for(var i=2; i < 6; i++){
			if(i == 2){
		    	textSet = CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
			else{
				textSet = textSet + CLocalisationManager.GetText(textParent+"_"+i, CLocalisationManager.ETextType.EAllText) + " \n ";
			}
	    }
	    
	    GW_Credits = textSet;
	}        
	
	
	
	#region Button Press Functions
	public override void OnButtonPress()
	{
		Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit pHit;
		
		if (Physics.Raycast(pRay, out pHit, Mathf.Infinity))
		{
			switch (pHit.collider.gameObject.name)
			{
				case "Button_Back":
					CUIManager.SetActiveScreen("About", 0.2f, 0.2f, false, true);
				break;

			}
		}
	}
	#endregion
}
