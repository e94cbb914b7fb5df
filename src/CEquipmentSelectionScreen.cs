/*
 * Shows equipment cards in a two-card carousel filtered by category codes, and hands the chosen
 * item to the game on Continue. SetOptions and CardSelect set the flags and the source list;
 * OnEntry then clears the selection, allows all six codes and builds cards through AddCardData,
 * which lays out no card, one centred card, or two cards on the middle nodes. Arrow presses slide
 * the visible cards one node and create the next one, and category presses refilter and rebuild.
 * Update toggles the selection on click and enlarges a card held for over a second.
 * mpSelectedStats outlives rebuilds, so a recreated card of the selected item glows again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEquipmentSelectionScreen : CEquipmentBase
{
    #region Vars
    /// <summary>
    /// World position a card had before it was enlarged, used by a later hold to send it back; only
    /// one is stored, so it belongs to the card enlarged last.
    /// </summary>
    private Vector3 mpCardStartPosition;
    /// <summary>
    /// Four nodes: indices 1 and 2 hold the visible cards, and 0 and 3 are where cards enter from
    /// or leave to, so mpCards gets 4 - 2 = 2 slots.
    /// </summary>
    private int mnNodeNumber = 4;

    //Game Objects
    private GameObject mpLeftArrow;
    private GameObject mpRightArrow;
    private GameObject mpCancel;
    private GameObject mpContinue;
    //Card Stuff
    private int mnIndex;
    /// <summary>
    /// Seconds a press has been held over an unscaled card; past 1 the card enlarges, and releasing
    /// the mouse resets it.
    /// </summary>
    private float mfEnlargeTimer;

    /// <summary>
    /// Category codes currently shown; AddCardData keeps only items whose equipment code is in this
    /// list.
    /// </summary>
    private List<string> mlAllowedCodes;
    /// <summary>
    /// Filtered view of mlEquipmentCards that the carousel indexes into, rebuilt by every
    /// AddCardData call.
    /// </summary>
    private List<WeaponInfo> mlEquipmentAllowed;
    /// <summary>
    /// Full source list, replaced by CardSelect, which stores the reference it is given.
    /// </summary>
    private List<WeaponInfo> mlEquipmentCards;

    /// <summary>
    /// Card object currently glowing; it is re-pointed whenever a card for the selected item is
    /// recreated, so it always refers to a card built after the last rebuild.
    /// </summary>
    private EquipmentCard mpSelected;
    /// <summary>
    /// The selected item itself, compared against each card's mpStatsCard; it stays set across
    /// paging and refiltering, and null means nothing is selected.
    /// </summary>
    private WeaponInfo mpSelectedStats;
    private UILabel mpTextInfo;
    /// <summary>
    /// When true, Continue stays disabled until a card is selected and is disabled again on
    /// deselect.
    /// </summary>
    private bool mbRequiresSelect;
    private bool mbShowCancel;
    private bool mbShowContinue;
    /// <summary>
    /// When true, category buttons are ignored and all codes stay allowed.
    /// </summary>
    private bool mbLockToggle;

    /// <summary>
    /// Category buttons found in Initialise; each field's letter is the code OnButtonPress passes
    /// to AlterCodes for that button.
    /// </summary>
    private GameObject mpC;
    private GameObject mpD;
    private GameObject mpG;
    private GameObject mpH;
    private GameObject mpW;
    private GameObject mpS;

    /// <summary>
    /// Shows or hides Continue but leaves it disabled whatever the value; only SetOptions, or a
    /// selection in Update while mbRequiresSelect is set, turns it back on.
    /// </summary>
    public bool ConfirmEnable
    {
        set
        {
            mpContinue.SetActive(value);
            mpContinue.GetComponent<UIButton>().isEnabled = false;
        }
    }

    public bool BackEnable
    {
        set
        {
            mpCancel.SetActive(value);
        }
    }

    public string TextInfo
    {
        set { mpTextInfo.text = value; }
    }

    /// <summary>
    /// Game state that Cancel switches to; GS_None until SetOptions supplies one.
    /// </summary>
    private EGameState meCancelState;
    #endregion
    /// <summary>
    /// Finds every control by a fixed child path, so renaming a child in the scene makes a
    /// FindChild return null and the next call on it throw. Main is reused as a cursor walking down
    /// to Card_Nodes.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        Transform Main = transform.FindChild("EquipmentCards");
        mpLeftArrow = Main.FindChild("Anchor - Left").FindChild("Button_ArrowLeft").gameObject;
        mpRightArrow = Main.FindChild("Anchor - Right").FindChild("Button_ArrowRight").gameObject;
        mpCancel = Main.FindChild("Anchor - BottomLeft").FindChild("Button_Cancel").gameObject;
        mpContinue = Main.FindChild("Anchor - BottomRight").FindChild("Button_Continue").gameObject;
        Main = Main.FindChild("Anchor - Center");
        mpC = Main.FindChild("Button_Clothing").gameObject;
        mpD = Main.FindChild("Button_Device").gameObject;
        mpG = Main.FindChild("Button_Gun").gameObject;
        mpH = Main.FindChild("Button_HTH").gameObject;
        mpW = Main.FindChild("Button_Heavy").gameObject;
        mpS = Main.FindChild("Button_Special").gameObject;
        // The points-information label is blanked once here and not touched again in this class.
        Main.FindChild("Text_EquipmentSelect_PointsInformation").GetComponent<UILabel>().text = string.Empty;
        mpTextInfo = Main.FindChild("Text_EquipmentSelect_Points").GetComponent<UILabel>();
        Main = Main.FindChild("Card_Nodes");

        mlEquipmentCards = new List<WeaponInfo>();
        mlEquipmentAllowed = new List<WeaponInfo>();
        mlAllowedCodes = new List<string>();

        mpNodes = new Transform[mnNodeNumber];
        // Node names are built as Node_Card_0 plus i + 1, giving Node_Card_01 to Node_Card_04 for
        // the four nodes.
        for (int i = 0; i < mpNodes.Length; ++i)
        {
            mpNodes[i] = Main.FindChild("Node_Card_0" + (i + 1));
        }
        mpCenterNode = Main.FindChild("Node_Card_Center");

        mnIndex = 0;

        // One slot per visible card: the node count minus the two entry and exit nodes.
        mpCards = new GameObject[mpNodes.Length - 2];

        mbLockToggle = false;
        meCancelState = EGameState.GS_None;
    }

    /// <summary>
    /// Runs each time the object is activated and re-shows all six category buttons.
    /// </summary>
    public void OnEnable()
    {
        CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
        mpC.SetActive(true);
        mpD.SetActive(true);
        mpG.SetActive(true);
        mpH.SetActive(true);
        mpW.SetActive(true);
        mpS.SetActive(true);
    }

    /// <summary>
    /// Resets to no selection and all categories before building, so an entry never starts filtered
    /// or with a stale highlight; CardSelect and SetOptions must run first for the right list and
    /// flags. It does not release cards itself, so a caller rebuilding the screen releases them
    /// first, as the Continue branch does.
    /// </summary>
    public override void OnEntry()
    {
        mpSelected = null;
        mpSelectedStats = null;
        AllowAllCodes();

        mpC.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleClothingCode", CLocalisationManager.ETextType.EAllText);
        mpC.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleClothingName", CLocalisationManager.ETextType.EAllText);
        mpD.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleDevicesCode", CLocalisationManager.ETextType.EAllText);
        mpD.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleDevicesName", CLocalisationManager.ETextType.EAllText);
        mpG.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleGunCode", CLocalisationManager.ETextType.EAllText);
        mpG.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleGunName", CLocalisationManager.ETextType.EAllText);
        mpH.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHtHCode", CLocalisationManager.ETextType.EAllText);
        mpH.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHtHName", CLocalisationManager.ETextType.EAllText);
        mpW.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHeavyWeaponCode", CLocalisationManager.ETextType.EAllText);
        mpW.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHeavyWeaponName", CLocalisationManager.ETextType.EAllText);
        mpS.transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleSpecialCode", CLocalisationManager.ETextType.EAllText);
        mpS.transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleSpecialName", CLocalisationManager.ETextType.EAllText);

        // The selection was just cleared, so a screen that needs a selection must start with
        // Continue off.
        if (mbRequiresSelect)
        {
            mpContinue.GetComponent<UIButton>().isEnabled = false;
        }

        // Built last, after the codes have been reset.
        AddCardData();
    }

    /// <summary>
    /// Stores the screen's behaviour before OnEntry; Continue starts enabled only when no selection
    /// is required.
    /// </summary>
    public void SetOptions(bool lockToggle, bool showConfirm, bool showBack, bool selectContinue, bool alterState, EGameState cancelState)
    {
        mbLockToggle = lockToggle;
        mbRequiresSelect = selectContinue;
        mpContinue.SetActive(showConfirm);
        mpContinue.GetComponent<UIButton>().isEnabled = !selectContinue;
        mpCancel.SetActive(showBack);
        meCancelState = cancelState;

        // A locked screen shows every category, since AlterCodes refuses to narrow it.
        if (mbLockToggle)
        {
            AllowAllCodes();
        }
    }

    #region Card Stuff
    /// <summary>
    /// Builds the card for item index into mpCards slot card at node, and if newNode is a valid
    /// node index starts it sliding there with destroy passed to StartMove. With exactly one
    /// allowed item index is ignored and item 0 is used; with none the card gets no data.
    /// </summary>
    private void CreateCard(int index, int card, int node, int newNode = -1, bool destroy = false)
    {
        GameObject obj = RecycleCard();
        mpCurrentCards.Add(obj);

        //Flip if need be        
        obj.transform.FindChild("Card_Equip").FindChild("Front").gameObject.SetActive(false);

        EquipmentCard cs = obj.GetComponent<EquipmentCard>();
        obj.transform.parent = transform;
        obj.transform.localPosition = mpNodes[node].localPosition;
        // Every card is created turned 180 degrees about Y, with its Front child deactivated just
        // above.
        obj.transform.localRotation = Quaternion.Euler(0, 180, 0);

        // The default newNode of -1 places the card without moving it, as AddCardData does for the
        // first layout.
        if (newNode >= 0 && newNode < mpNodes.Length)
        {
            cs.StartMove(mpNodes[newNode].localPosition, destroy);
        }

        cs.Initialse();

        if (mlEquipmentAllowed.Count > 1)
        {
            cs.SetCardData(mlEquipmentAllowed[index]);
        }
        else if (mlEquipmentAllowed.Count > 0)
        {
            cs.SetCardData(mlEquipmentAllowed[0]);
        }

        //hilight mechanic
        if (cs.mpStatsCard != mpSelectedStats)
            cs.SetGlowState(false);
        else
        {
            cs.SetGlowState(true);
            // The new object takes over as mpSelected, so a later deselect turns off the glow on a
            // card that is actually shown.
            mpSelected = cs;
        }

        // Overwrites the slot; the arrow handlers have already shifted the previous occupant to
        // the neighbouring slot.
        mpCards[card] = obj;
    }

    /// <summary>
    /// Only reached with exactly one allowed item; the card sits at the centre node and is not
    /// stored in mpCards, which is why AddCardData hides both arrows in this case.
    /// </summary>
    private void CreateSingleCard()
    {
        WeaponInfo info = mlEquipmentAllowed[0];

        GameObject obj = RecycleCard();
        mpCurrentCards.Add(obj);

        EquipmentCard cs = obj.GetComponent<EquipmentCard>();
        obj.transform.parent = transform;
        obj.transform.localPosition = mpCenterNode.localPosition;
        obj.transform.localRotation = Quaternion.Euler(0, 180, 0);

        cs.Initialse();
        cs.SetCardData(info);
        // The selected item keeps its highlight, as in CreateCard.
        cs.SetGlowState(cs.mpStatsCard == mpSelectedStats);
        if (cs.mpStatsCard == mpSelectedStats)
            mpSelected = cs;
    }

    /// <summary>
    /// Sets the source list for the next AddCardData; cards already shown are unchanged.
    /// </summary>
    public void CardSelect(List<WeaponInfo> equipment)
    {
        mlEquipmentCards = equipment;
    }

    /// <summary>
    /// Card under the pointer on the current frame; cleared on mouse release.
    /// </summary>
    EquipmentCard pSelected;
    /// <summary>
    /// Allows one scale animation per press: set when a card scales in or out and reset on release,
    /// so holding longer does nothing more.
    /// </summary>
    private bool bScalePlayed;

    /// <summary>
    /// Handles card input each frame. On the frame a press starts, both the click block and the
    /// hold block run, so any press on a card first toggles selection and may then grow into an
    /// enlarge.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //Find the button that we pressed first
            Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit pHit;
            if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
            {
                pSelected = pHit.collider.gameObject.GetComponent<EquipmentCard>();
                if (pSelected != null)
                {
                    // Clicking the card of the already selected item clears the selection and,
                    // when one is required, disables Continue.
                    if (mpSelectedStats == pSelected.mpStatsCard)
                    {
                        mpSelected.SetGlowState(false);
                        CSoundManager.PlaySFX("SFX_DeSelect");

                        mpSelected = null;
                        mpSelectedStats = null;

                        if (mbRequiresSelect)
                        {
                            mpContinue.GetComponent<UIButton>().isEnabled = false;
                        }
                    }
                    else
                    {
                        // Selecting another card removes the old glow first, so at most one card
                        // glows.
                        if (mpSelected != null)
                        {
                            mpSelected.SetGlowState(false);
                            CSoundManager.PlaySFX("SFX_DeSelect");
                        }
                        if (mbRequiresSelect)
                        {
                            mpContinue.GetComponent<UIButton>().isEnabled = true;
                        }

                        mpSelectedStats = pSelected.mpStatsCard;
                        mpSelected = pSelected;
                        mpSelected.SetGlowState(true);
                        CSoundManager.PlaySFX("SFX_Select");

                        
                    }

                }
            }
        }
        // The timer only grows on frames where the pointer is over an unscaled card, so at 60
        // frames per second the card enlarges after about 61 such frames.
        if (Input.GetMouseButton(0))
        {

            //Find the button that we pressed first
            Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit pHit;
            if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
            {
                pSelected = pHit.collider.gameObject.GetComponent<EquipmentCard>();
                if (pSelected != null)
                {
                    // An already enlarged card that is held again scales back to the position
                    // saved when it was enlarged.
                    if (pSelected.bScaled == true)
                    {
						if (!bScalePlayed)
						{
                            pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_OUT");
							bScalePlayed = true;
							pSelected.bScaled = false;
							pSelected.StartScale(mpCardStartPosition);
						}
                    }
                    else
                    {
						if (mfEnlargeTimer > 1f)
						{
							if (!bScalePlayed)
							{
                                pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_IN");
                                // Saved before StartScale so the card can return here later.
                                mpCardStartPosition = pSelected.transform.position;
								bScalePlayed = true;
								pSelected.bScaled = true;
								pSelected.StartScale(mpCenterNode.position);
							}
						}
						else
						{
							mfEnlargeTimer += Time.deltaTime;
						}
                    }
                }
            }
        }

        // Release ends the hold: timer, one-shot flag and pointer card reset so the next press
        // starts fresh.
        if (Input.GetMouseButtonUp(0))
        {
            mfEnlargeTimer = 0f;
            bScalePlayed = false;
            pSelected = null;
        }
    }
    #endregion

    /// <summary>
    /// Acts on whatever collider lies under the pointer, dispatching on the hit object's name;
    /// names not listed are ignored.
    /// </summary>
    public override void OnButtonPress()
    {

        //Find the button that we pressed first
        Ray pRay = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;
        if (Physics.Raycast(pRay, out pHit, float.PositiveInfinity))
        {
            switch (pHit.collider.gameObject.name)
            {
                // Each category button narrows the list to one code; AlterCodes changes nothing
                // while the toggle is locked.
                case "Button_Clothing":
                    AlterCodes("C");
                    break;
                case "Button_Device":
                    AlterCodes("D");
                    break;
                case "Button_Gun":
                    AlterCodes("G");
                    break;
                case "Button_Heavy":
                    AlterCodes("W");
                    break;
                case "Button_HTH":
                    AlterCodes("H");
                    break;
                case "Button_Special":
                    AlterCodes("S");
                    break;
                case "Button_Cancel":
                    {
                        // Cards are released before leaving, and the game state is set before the
                        // Game screen is shown.
                        ReleaseCardData();
                        CGameManager.SetGameState(meCancelState);
                        CUIManager.SetActiveScreen("Game", 0.1f, 0.1f, false, false);
                    }
                    break;
                // Without a selection no item is set and the screen leaves for the game.
                case "Button_Continue":
                    {
                        ReleaseCardData();
                        // The CATS item does not leave the screen: it reopens it listing only
                        // equipment whose CATS flag is set, requiring a selection, with the game
                        // state set to GS_AttachCATS and GS_EndCard as target.
                        if (mpSelectedStats != null && mpSelectedStats.mpEquipment.Name == "Item_CATS_Name")
                        {
                            List<WeaponInfo> equipmentCATS = CGameManager.mpGame.Equipment.FindAll(delegate(WeaponInfo e) { return (e.mpEquipment.CATS); });
                            CardSelect(equipmentCATS);                            
                            SetOptions(false, true, true, true, true, EGameState.GS_None);
                            CGameManager.mpGame.meTargetState = EGameState.GS_EndCard;
                            CGameManager.mpGame.meGameState = EGameState.GS_AttachCATS;
                            // OnEntry clears the selection and rebuilds, since the cards were
                            // released above.
                            OnEntry();
                        }
                        else
                        {
                            // The remote camera item stays on this screen instead of switching to
                            // Game.
                            CGameManager.SetCurrentEquipment(mpSelectedStats);
                            if (mpSelectedStats == null || mpSelectedStats.mpEquipment.Name != "Item_RemoteCamera_Name")
                            {
                                CUIManager.SetActiveScreen("Game", 0.1f, 0.1f, false, false);
                            }
                        }
                    }
                    break;
                // Right arrow: slot 1 slides to node 1 and becomes slot 0, while slot 0 slides out
                // to node 0 with destroy set. Both slots are filled whenever the arrows are
                // visible, since AddCardData shows them only for two or more items.
                case "Button_ArrowRight":
                    for (int i = 0; i < mpCards.Length; ++i)
                    {
                        GameObject obj = mpCards[i];
                        if (i > 0)
                        {
                            mpCards[i - 1] = obj;
                            obj.GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, false);
                        }
                        else
                        {
                            obj.GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, true, BufferCard);
                        }
                    }
                    // Advance the first visible item and wrap; with 3 items, 0 becomes 1, then 2,
                    // then 0.
                    ++mnIndex;
                    if (mnIndex >= mlEquipmentAllowed.Count)
                    {
                        mnIndex = 0;
                    }

                    // The new card shows the item after mnIndex: with 3 items and mnIndex 2,
                    // nIndex wraps from 3 to 0, so the cards read item 2 then item 0.
                    int nIndex = mnIndex + 1;
                    if (nIndex >= mlEquipmentAllowed.Count)
                    {
                        nIndex = 0;
                    }
                    // Created off screen at node 3 and slid to node 2, into slot 1.
                    CreateCard(nIndex, mpCards.Length - 1, mpNodes.Length - 1, mpNodes.Length - 2);
                    break;
                case "Button_ArrowLeft":
                    // Left arrow mirrors it: walking backwards, slot 0 moves to node 2 and becomes
                    // slot 1, while slot 1 goes out to node 3 with destroy set.
                    for (int i = mpCards.Length - 1; i >= 0; --i)
                    {
                        GameObject obj = mpCards[i];
                        if (i < mpCards.Length - 1)
                        {
                            mpCards[i + 1] = obj;
                            obj.GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, false);
                        }
                        else
                        {
                            obj.GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, true, BufferCard);
                        }
                    }
                    // Step back with wrap: with 3 items, mnIndex 0 becomes 2.
                    --mnIndex;
                    if (mnIndex < 0)
                    {
                        mnIndex = mlEquipmentAllowed.Count - 1;
                    }
                    // The new first card enters at node 0 and slides to node 1 into slot 0,
                    // showing item mnIndex itself.
                    CreateCard(mnIndex, 0, 0, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Rebuilds mlEquipmentAllowed from mlEquipmentCards and lays out the cards; callers release
    /// the old cards first. mnIndex is reset only in the carousel case.
    /// </summary>
    private void AddCardData()
    {
        mlEquipmentAllowed.Clear();

        foreach (WeaponInfo equip in mlEquipmentCards)
        {
            WeaponInfo pEquipment = equip;
            // Find returns null when no code matches, so an item passes only if its code is an
            // allowed one; even with all six codes allowed, items with any other code are dropped.
            if(mlAllowedCodes.Find(c => c == pEquipment.mpEquipment.Code) != null)
            {
                mlEquipmentAllowed.Add(pEquipment);
            }
        }

        // No matching items: both arrows are hidden and no card is created.
        if (mlEquipmentAllowed.Count == 0)
        {
            mpLeftArrow.SetActive(false);
            mpRightArrow.SetActive(false);
            return;
        }

        if (mlEquipmentAllowed.Count == 1)
        {
            mpLeftArrow.SetActive(false);
            mpRightArrow.SetActive(false);
            CreateSingleCard();
            return;
        }

        // Start at the first item: the loop runs i = 1 and 2, so slots 0 and 1 at nodes 1 and 2
        // show items 0 and 1.
        mnIndex = 0;

        mpLeftArrow.SetActive(true);
        mpRightArrow.SetActive(true);

        for (int i = 1; i < mpNodes.Length - 1; ++i)
        {
            CreateCard(mnIndex + i - 1, i - 1, i);
        }
    }

    /// <summary>
    /// Replaces the filter with a single code and rebuilds, returning false and changing nothing
    /// when locked. The selection is kept, so a selected item still in the new list glows again.
    /// </summary>
    private bool AlterCodes(string code)
    {
        if (mbLockToggle) return false;

        mlAllowedCodes.Clear();
        mlAllowedCodes.Add(code);
        // The old cards are released before AddCardData creates the new set.
        ReleaseCardData();
        AddCardData();
        return true;
    }

    /// <summary>
    /// Allows all six category codes without rebuilding the cards, so callers run AddCardData
    /// afterwards, as OnEntry does; always returns true.
    /// </summary>
    private bool AllowAllCodes()
    {
        mlAllowedCodes.Clear();
        mlAllowedCodes.Add("C");
        mlAllowedCodes.Add("D");
        mlAllowedCodes.Add("H");
        mlAllowedCodes.Add("G");
        mlAllowedCodes.Add("W");
        mlAllowedCodes.Add("S");

        return true;
    }
}
