/*
 * Backs the options screen: sliders for music and effects volume and three on/off checkboxes for
 * dice, tutorial replay and new equipment, each read from and written back to static settings on
 * CGameManager and CSoundManager. OnEnable loads the current values and subscribes click handlers
 * that OnDisable removes, and the Back handler saves settings before returning to the main menu or
 * the pause screen, depending on whether a game is running.
 */
using UnityEngine;

/// <summary>
/// Concrete implementation of options screen.
/// </summary>
public class COptionsScreen : CGameScreen
{
    public UILabel mpTitle;
    public UIButton mpBack;

    public UICheckbox mpDiceEnabledButton;
    public UILabel mpDiceOnText;
    public UILabel mpDiceOffText;
    public UICheckbox mpTutorialReplayButton;
    public UILabel mpTutorialOnText;
    public UILabel mpTutorialOffText;
	
	public UICheckbox mpNewEquipmentButton;
	public UILabel mpEquipmentOnText;
	public UILabel mpEquipmentOffText;
	
    public UISlider mpMusicSlider;
    public UILabel mpMusicTitle;
    public UILabel mpMusicText;
    public UISlider mpSFXSlider;
    public UILabel mpSFXTitle;
    public UILabel mpSFXText;
    /// <summary>
    /// Called when screen is created.
    /// </summary>
    public override void Initialise()
    {
        // Plain assignment replaces any existing slider callback instead of adding one, so running
        // Initialise again does not double the handlers.
        mpMusicSlider.onValueChange = MusicSliderChange;
        mpSFXSlider.onValueChange = SFXSliderChange;
    }
    /// <summary>
    /// Called when screen enabled.
    /// </summary>
    private void OnEnable()
    {
        mpTitle.text = CLocalisationManager.GetText("FrontEnd_Options", CLocalisationManager.ETextType.EAllText);

        // With a game running, the tutorial overlay under the 2D camera is hidden while options
        // are open, if it exists.
        if (CGameManager.mpGame != null && GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay") != null)
        {
            GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay").gameObject.SetActive(false);
        }

        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        mpSFXSlider.sliderValue = CSoundManager.SFXVolume;
        // Volumes are stored as fractions and shown as whole percentages rounded down, so 0.756
        // displays as 75.
        mpSFXText.text = Mathf.Floor(CSoundManager.SFXVolume * 100).ToString();
        mpMusicSlider.sliderValue = CSoundManager.MusicVolume;
        mpMusicText.text = Mathf.Floor(CSoundManager.MusicVolume * 100).ToString();

        SetSliderState(mpDiceEnabledButton, mpDiceOnText, mpDiceOffText, CGameManager.mbDiceEnabled);
        SetSliderState(mpTutorialReplayButton, mpTutorialOnText, mpTutorialOffText, CGameManager.mbReplayTutorial);
        SetSliderState(mpNewEquipmentButton, mpEquipmentOnText, mpEquipmentOffText, CGameManager.mbNewEquipment);

        // Each subscription here is matched by a removal in OnDisable; without that pairing every
        // re-enable would add another handler, and one click could toggle a setting twice and
        // leave it unchanged.
        UIEventListener.Get(mpDiceEnabledButton.gameObject).onClick += ToggleDice;
        UIEventListener.Get(mpTutorialReplayButton.gameObject).onClick += ToggleTutorial;
        UIEventListener.Get(mpNewEquipmentButton.gameObject).onClick += ToggleEquipment;
        UIEventListener.Get(mpBack.gameObject).onClick += NavigateBack;
    }
    /// <summary>
    /// Called when screen disabled.
    /// </summary>
    private void OnDisable()
    {
        UIEventListener.Get(mpDiceEnabledButton.gameObject).onClick -= ToggleDice;
        UIEventListener.Get(mpTutorialReplayButton.gameObject).onClick -= ToggleTutorial;
        UIEventListener.Get(mpNewEquipmentButton.gameObject).onClick -= ToggleEquipment;
        UIEventListener.Get(mpBack.gameObject).onClick -= NavigateBack;
    }
    /// <summary>
    /// Called when music slider changes.
    /// </summary>
    /// <param name="fValue"></param>
    public void MusicSliderChange(float fValue)
    {
        // Updates the label, stores the new volume and applies it to every music source at once.
        mpMusicText.text = Mathf.Floor(fValue*100).ToString();
            CSoundManager.MusicVolume = fValue;
            CSoundManager.SetVolumeMusicAll(fValue);
    }
    /// <summary>
    /// Called when sfx slider changes.
    /// </summary>
    /// <param name="fValue"></param>
    public void SFXSliderChange(float fValue)
    {
        mpSFXText.text = Mathf.Floor(fValue * 100).ToString();
        CSoundManager.SFXVolume = fValue;
            CSoundManager.SetVolumeSFXAll(fValue);
    }

    /// <summary>
    /// Sets the checkbox and shows exactly one of the two labels: the on text when state is true,
    /// the off text otherwise.
    /// </summary>
    private void SetSliderState(UICheckbox checkbox, UILabel onText, UILabel offText, bool state)
    {
        checkbox.isChecked = state;
        onText.gameObject.SetActive(state);
        offText.gameObject.SetActive(!state);
    }

    private void ToggleDice(GameObject go)
    {
        // Flips the static setting first and then redraws from it, so the checkbox and labels
        // match the stored flag.
        CGameManager.mbDiceEnabled = !CGameManager.mbDiceEnabled;
        SetSliderState(mpDiceEnabledButton, mpDiceOnText, mpDiceOffText, CGameManager.mbDiceEnabled);
    }

    private void ToggleTutorial(GameObject go)
    {
        CGameManager.mbReplayTutorial = !CGameManager.mbReplayTutorial;
        SetSliderState(mpTutorialReplayButton, mpTutorialOnText, mpTutorialOffText, CGameManager.mbReplayTutorial);
    }
	private void ToggleEquipment(GameObject go)
    {
        CGameManager.mbNewEquipment = !CGameManager.mbNewEquipment;
        SetSliderState(mpNewEquipmentButton, mpEquipmentOnText, mpEquipmentOffText, CGameManager.mbNewEquipment);
    }

    private void NavigateBack(GameObject go)
    {
        // Settings are saved before leaving; the destination depends only on whether a game
        // exists.
        CGameManager.SaveSettings();

        if (CGameManager.mpGame == null)
        {
            CUIManager.SetActiveScreen("MainMenu", 0, 0, false, true);
        }
        else
        {
            CUIManager.SetActiveScreen("Pause", 0, 0, false, true);
        }
    }
}
