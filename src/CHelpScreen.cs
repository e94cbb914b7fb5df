/*
 * Fills the six help pages with localised text each time it is shown, and returns to the screen it
 * came from. When a game is running, OnEnable also hides the tutorial overlay if it exists, and
 * Back leads to Pause; with no game running, Back leads to About.
 */
using UnityEngine;

public class CHelpScreen : CGameScreen
{
    public override void Initialise()
    {
        
    }

    public void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        Transform Main = transform.FindChild("GUILayer").FindChild("Anchor - Center").FindChild("HelpGuide_Contents");
        // Each label's localisation key equals its own name, Help_Text_1 to Help_Text_6.
        Main.FindChild("Page_1").FindChild("Help_Text_1").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_1", CLocalisationManager.ETextType.EAllText);
        Main.FindChild("Page_2").FindChild("Help_Text_2").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_2", CLocalisationManager.ETextType.EAllText);
        Main.FindChild("Page_3").FindChild("Help_Text_3").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_3", CLocalisationManager.ETextType.EAllText);
        Main.FindChild("Page_4").FindChild("Help_Text_4").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_4", CLocalisationManager.ETextType.EAllText);
        Main.FindChild("Page_5").FindChild("Help_Text_5").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_5", CLocalisationManager.ETextType.EAllText);
        Main.FindChild("Page_6").FindChild("Help_Text_6").GetComponent<UILabel>().text = CLocalisationManager.GetText("Help_Text_6", CLocalisationManager.ETextType.EAllText);

        // Whether CGameManager.mpGame is set is how this screen tells use during a game from use
        // through the menus.
        if (CGameManager.mpGame != null)
        {
            // The overlay is looked up by path and only deactivated when found, so a scene without
            // it is left alone.
            if (GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay") != null)
            {
                GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay").gameObject.SetActive(false);
            }
        }
    }

    public override void OnButtonPress()
    {
        //Find the button that we pressed first
        Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                case "Button_Back":
                    {
                        if (CGameManager.mpGame == null)
                        {
                            CUIManager.SetActiveScreen("About", 0.2f, 0.2f, false, true);
                        }
                        else
                        {
                            CUIManager.SetActiveScreen("Pause", 0.05f, 0.05f, false, true);
                        }
                    }
                    break;
                case "Button_Next":
                    Debug.Log("Next");
                    break;
            }
        }
    }
}
