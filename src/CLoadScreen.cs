/*
 * Drives the three-slot save and load screen. SetState picks the mode, sets the title and labels
 * each slot from its slotN_SavedData flag in PlayerPrefs. A slot click then loads an occupied
 * slot, or saves, asking through the Confirm overlay before overwriting an occupied one.
 * OverwriteSlot is that overlay's callback and relies on mnCurrentSlot still holding the clicked
 * slot.
 */
using UnityEngine;

public class CLoadScreen : CGameScreen
{
    /// <summary>
    /// 1-based slot of the last click, 1 to 3; -1 after SetState until a slot is clicked.
    /// </summary>
    private int mnCurrentSlot;
    private EDataState meState;
    private UILabel[] mpSlots;
    private UILabel mpTitle;


    public override void Initialise()
    {

        Transform Main = transform.FindChild("GUILayer");
        Transform GUILayerCenter = Main.FindChild("Anchor - Center");

        // The label array is 0-based, so slot n uses mpSlots[n - 1].
        mpSlots = new UILabel[3];
        mpSlots[0] = GUILayerCenter.transform.FindChild("Button_Save_01").FindChild("Text_Save_Slot_01").gameObject.GetComponent<UILabel>();
        mpSlots[1] = GUILayerCenter.transform.FindChild("Button_Save_02").FindChild("Text_Save_Slot_02").gameObject.GetComponent<UILabel>();
        mpSlots[2] = GUILayerCenter.transform.FindChild("Button_Save_03").FindChild("Text_Save_Slot_03").gameObject.GetComponent<UILabel>();

        mpTitle = Main.FindChild("Anchor - Top").FindChild("Text_load_Title").GetComponent<UILabel>();


    }
    public void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
    }

    public override void OnButtonPress()
    {
        //Respond the necessary gui object based on the click
        Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                case "Button_Save_01":
                    mnCurrentSlot = 1;
                    break;
                case "Button_Save_02":
                    mnCurrentSlot = 2;
                    break;
                case "Button_Save_03":
                    mnCurrentSlot = 3;
                    break;
                case "Button_Back":
                    if (CGameManager.mpGame != null)
                    {
                        CUIManager.SetActiveScreen("Pause", 0.05f, 0.05f, false, true);
                    }
                    else
                    {
                        CUIManager.SetActiveScreen("MainMenu", 0.2f, 0.2f, false, true);
                    }
                    return;
                // Clicks on anything but the slot and Back buttons return before any slot logic
                // runs.
                default: 
                    return;
            }
            // For Button_Save_02 the key is slot2_SavedData, where 1 marks a saved slot and an
            // absent key reads as 0.
            string slotKey = "slot" + mnCurrentSlot.ToString();

            if (meState == EDataState.DS_Load)
            {
                // Loading an empty slot plays the fail sound and stays on this screen.
                if (PlayerPrefs.GetInt(slotKey + "_SavedData", 0) == 1)
                {
                    CGameManager.LoadGame(mnCurrentSlot);
                }
                else
                {
                    CSoundManager.PlaySFX("SFX_Fail");
                }
            }
            else
            {
                Debug.Log("Save Game State");
                // An occupied slot is not saved yet; the overlay's confirm calls OverwriteSlot
                // later.
                if (PlayerPrefs.GetInt(slotKey + "_SavedData", 0) == 1)
                {
                    CConfirmOverlay pConfirm = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();

                    pConfirm.Confirm = this.OverwriteSlot;
                    pConfirm.ConfirmText = CLocalisationManager.GetText("Save_Yes", CLocalisationManager.ETextType.EAllText);
                    pConfirm.CancelText = CLocalisationManager.GetText("Save_No", CLocalisationManager.ETextType.EAllText);
                    pConfirm.Text = CLocalisationManager.GetText("Save_Warning", CLocalisationManager.ETextType.EAllText);
                    CUIManager.ShowOverlay("Confirm");
                }
                else
                {
                    CGameManager.SaveGame(mnCurrentSlot);
                    // The label is set to fixed English text here, while SetState uses the
                    // localised Save_SlotName.
                    mpSlots[mnCurrentSlot - 1].text = "Save Slot " + mnCurrentSlot.ToString();
                    PlayerPrefs.SetInt("LastSave", mnCurrentSlot);
                }
            }

        }
    }

    /// <summary>
    /// Must be called before the screen is used, because meState decides between loading and saving
    /// and the slot labels are refreshed only here.
    /// </summary>
    public void SetState(EDataState eState)
    {
        meState = eState;
        mnCurrentSlot = -1;

        if (eState == EDataState.DS_Load)
        {
            mpTitle.text = CLocalisationManager.GetText("Load_Title", CLocalisationManager.ETextType.EAllText);
        }
        else
        {
            mpTitle.text = CLocalisationManager.GetText("Save_Title", CLocalisationManager.ETextType.EAllText);
        }
        //Check the list of Save Slots

        for (int i = 1; i <= 3; ++i)
        {
            string slotKey = "slot" + i.ToString();
            if (PlayerPrefs.GetInt(slotKey + "_SavedData", 0) == 0)
            {
                mpSlots[i - 1].text = CLocalisationManager.GetText("Save_Empty", CLocalisationManager.ETextType.EAllText);
            }
            else
            {
                // Occupied slots show the localised name with %saveNumber replaced by the slot
                // number, so slot 3 shows 3.
                mpSlots[i - 1].text = CLocalisationManager.GetText("Save_SlotName", CLocalisationManager.ETextType.EAllText).Replace("%saveNumber", i.ToString());
            }

        }
    }

    /// <summary>
    /// Callback from the confirm overlay. It uses the slot that was clicked before the overlay
    /// opened, and records it as the last save only now that the overwrite is confirmed.
    /// </summary>
    public void OverwriteSlot()
    {
        CGameManager.SaveGame(mnCurrentSlot);
        PlayerPrefs.SetInt("LastSave", mnCurrentSlot);
    }
}
