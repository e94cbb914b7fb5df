/*
 * Runs the in-game pause menu: Initialise caches the Save button, OnEnable applies the
 * IsSaveEnabled flag to it and hides the tutorial overlay during the tutorial confirm state, and
 * OnDisable shows that overlay again. OnButtonPress maps clicks to resuming, help, options, saving
 * through the load screen, or a quit confirmation.
 */
using UnityEngine;

/// <summary>
/// Concrete implementation of pause screen.
/// </summary>
public class CPauseScreen : CGameScreen
{
    private UIButton mpSave;
    private bool mbSaveEnabled;
    /// <summary>
    /// Getter and Setter for mbSaveEnabled.
    /// </summary>
    public bool IsSaveEnabled
    {
        get { return mbSaveEnabled; }
        set { mbSaveEnabled = value; }
    }
    /// <summary>
    /// Called when screen is created.
    /// </summary>
    public override void Initialise()
    {
        mpSave = transform.FindChild("GUILayer/Anchor - Center/Button_Save").GetComponent<UIButton>();
    }
    /// <summary>
    /// Called when object is enabled.
    /// </summary>
    public void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
       // Requires CGameManager.mpGame to be non-null, since its game state is read here without a
       // check.
       if( CGameManager.mpGame.GameState == EGameState.GS_TutorialConfirm && GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay") != null)
        {
            GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay").gameObject.SetActive(false);
        }

        mpSave.isEnabled = mbSaveEnabled;
    }
    /// <summary>
    /// Called when particular button is pressed.
    /// </summary>
    public override void OnButtonPress()
    {
        Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit = new RaycastHit();
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                case "Button_Back":
                    // Unpauses before switching back to the game screen.
                    CGameManager.SetPaused(false);
                    CUIManager.SetActiveScreen("Game", 0.5f, 0.5f, false, false);
                    break;
                case "Button_Help":
                    CUIManager.SetActiveScreen("Help", 0.5f, 0.5f, false, false);
                    break;
                case "Button_Quit":
                    CConfirmOverlay pQuitConfirm = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
                    pQuitConfirm.Text = CLocalisationManager.GetText("Quit_WarningApp", CLocalisationManager.ETextType.EAllText);
                    // Confirming here calls CGameManager.QuitGame, not Application.Quit as on the
                    // main menu.
                    pQuitConfirm.Confirm = CGameManager.QuitGame;
                    CUIManager.ShowOverlay("Confirm", -1f);
                    break;
                case "Button_Save":
                    CUIManager.SetActiveScreen("LoadScreen", 0.05f, 0.05f, false, true);
                    // The shared load screen is switched to save mode after it is activated.
                    CUIManager.GetScreen("LoadScreen").GetComponent<CLoadScreen>().SetState(EDataState.DS_Save);
                    break;
                case "Button_Options":
                    CUIManager.SetActiveScreen("Options", 0.05f, 0.05f, false, true);
                    break;
                default:
                    break;
            }
        }
    }

    public void OnDisable()
    {
        // Restores the overlay hidden in OnEnable, but only when a game still exists and is still
        // in the tutorial confirm state.
        if (CGameManager.mpGame != null)
        {
            if (CGameManager.mpGame.GameState == EGameState.GS_TutorialConfirm && GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay") != null)
            {
                GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay").gameObject.SetActive(true);
            }
        }
    }
}
