/*
 * Drives the front-end main menu: Initialise caches the Continue, Load and Quit buttons found
 * under GUILayer, OnEnable refreshes them each time the menu appears, and OnButtonPress turns a
 * click into a screen change, a game load or a quit prompt. Continue and Load are enabled only
 * when CGameManager reports saved data, and their alpha tweens run only while they are disabled.
 * The cached fields must be set by Initialise before OnEnable runs, since OnEnable uses them
 * without checks.
 */
using UnityEngine;

/// <summary>
/// Concrete implementation of main menu screen.
/// </summary>
public class CMainMenuScreen : CGameScreen
{
    private GameObject mpContinue;
    private GameObject mpLoad;
    private GameObject mpDLC;
    private GameObject mpExit;
    /// <summary>
    /// Called when screen is created.
    /// </summary>
    public override void Initialise()
    {
        // FindChild returns null for a missing child, so a renamed node in the hierarchy makes the
        // chained lookups below throw rather than leave a field empty.
        Transform pLayer = transform.FindChild("GUILayer");
        mpContinue = pLayer.FindChild("Anchor - Left").FindChild("Button_Continue").gameObject;
        mpLoad = pLayer.FindChild("Anchor - Left").FindChild("Button_Load").gameObject;
        mpExit = pLayer.FindChild("Anchor - TopRight").FindChild("Button_Quit").gameObject;
    }
    /// <summary>
    /// Called when screen enabled.
    /// </summary>
    public void OnEnable()
    {
        // Reapplies the stored effects volume to button sounds each time the menu is shown, so a
        // volume changed on the options screen takes effect on return.
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
		// Disable the quit button for iPhone builds
		mpExit.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
        // With saved data the Load button is enabled and the alpha tweens on its background, both
        // frames and its label are stopped; without saved data the button is disabled and those
        // four tweens are switched on.
        if (CGameManager.SavedDataAvailable)
        {
            mpLoad.GetComponent<UIButton>().isEnabled = true;
            mpLoad.transform.FindChild("Background_Button_3").GetComponent<TweenAlpha>().enabled = false;
            mpLoad.transform.FindChild("Frame_Button").GetComponent<TweenAlpha>().enabled = false;
            mpLoad.transform.FindChild("Frame_Indent").GetComponent<TweenAlpha>().enabled = false;
            mpLoad.transform.FindChild("Text_Load").GetComponent<TweenAlpha>().enabled = false;
        }
        else
        { 
            mpLoad.GetComponent<UIButton>().isEnabled = false;
            mpLoad.transform.FindChild("Background_Button_3").GetComponent<TweenAlpha>().enabled = true;
            mpLoad.transform.FindChild("Frame_Button").GetComponent<TweenAlpha>().enabled = true;
            mpLoad.transform.FindChild("Frame_Indent").GetComponent<TweenAlpha>().enabled = true;
            mpLoad.transform.FindChild("Text_Load").GetComponent<TweenAlpha>().enabled = true;
        }
        
        // Continue follows the same rule as Load and differs only in its label child,
        // Text_Continue.
        if (CGameManager.SavedDataAvailable)
        {
            mpContinue.GetComponent<UIButton>().isEnabled = true;
            mpContinue.transform.FindChild("Background_Button_3").GetComponent<TweenAlpha>().enabled = false;
            mpContinue.transform.FindChild("Frame_Button").GetComponent<TweenAlpha>().enabled = false;
            mpContinue.transform.FindChild("Frame_Indent").GetComponent<TweenAlpha>().enabled = false;
            mpContinue.transform.FindChild("Text_Continue").GetComponent<TweenAlpha>().enabled = false;
        }
        else
        {
            mpContinue.GetComponent<UIButton>().isEnabled = false;
            mpContinue.transform.FindChild("Background_Button_3").GetComponent<TweenAlpha>().enabled = true;
            mpContinue.transform.FindChild("Frame_Button").GetComponent<TweenAlpha>().enabled = true;
            mpContinue.transform.FindChild("Frame_Indent").GetComponent<TweenAlpha>().enabled = true;
            mpContinue.transform.FindChild("Text_Continue").GetComponent<TweenAlpha>().enabled = true;
        }
        
    }
    /// <summary>
    /// Called every frame.
    /// </summary>
    public void Update()
    {
    }
    /// <summary>
    /// Called when particular button is pressed.
    /// </summary>
    public override void OnButtonPress()
    {
        // Casts a ray from the UI camera through the mouse position and dispatches on the name of
        // the closest collider hit; a click that hits nothing, or hits an object with any other
        // name, does nothing.
        Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit = new RaycastHit();
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                case "Button_NewGame":
                    CUIManager.SetActiveScreen("Difficulty", 0.2f, 0.2f, false, false);
                    break;
                case "Button_Options":
                    CUIManager.SetActiveScreen("Options", 0.2f, 0.2f, false, false);
                    break;
                case "Button_About":
                    CUIManager.SetActiveScreen("About", 0.2f, 0.2f, false, false);
                    break;
                case "Button_Load":
                    CUIManager.SetActiveScreen("LoadScreen", 0.2f, 0.2f, false, true);
                    // The load screen also handles saving, so after it is activated it is put into
                    // load mode here.
                    CUIManager.GetScreen("LoadScreen").GetComponent<CLoadScreen>().SetState(EDataState.DS_Load);
                    break;
                case "Button_Continue":
					// PlayerPrefs yields -1 when no "LastSave" key has been stored, and that value
					// is passed to LoadGame unchanged.
					int nLastSave = PlayerPrefs.GetInt("LastSave", -1);
					CGameManager.LoadGame(nLastSave);
                    break;
                case "Button_Achievements":
                    CUIManager.SetActiveScreen("Achievement", 0.2f, 0.2f, false, false);
                    break;
                case "Button_Quit":
                    // The shared confirm overlay gets its text and its Confirm callback, here
                    // Application.Quit, before it is shown.
                    CConfirmOverlay pQuitConfirm = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
                    pQuitConfirm.Text = CLocalisationManager.GetText("Quit_WarningApp", CLocalisationManager.ETextType.EAllText);
                    pQuitConfirm.Confirm = Application.Quit;
                    CUIManager.ShowOverlay("Confirm", -1f);
                    break;
                default:
                    break;
            }
        }
    }
}
