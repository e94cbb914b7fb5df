/*
 * Runs one play session of a card-driven survival game as a state machine over EGameState. The
 * GameState setter does each state's entry work: messages, dice, action buttons and equipment
 * screens. Update, which counts mfTimer down by Time.deltaTime, polls the states that wait for a
 * click, a chosen item, a timer or an animation. mpCurrentCard is the card dealt from the front of
 * mlCurrentDeck; mlCurrentCombat and mpCurrentCombat hold the cards actually being fought, which
 * can include added wandering zombies. Many outcomes are decided at once but shown later: a state
 * stores a win or lose method in mdProcessRoll, and Update calls it when the timer ends. Player
 * numbers live in mpPlayer and are written through clamping properties that refresh mpUIScreen and
 * call CGameManager.ExitGame at fatal values.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGame
{
    // Class Properties
    public PlayerStats mpPlayer = null;
    /// <summary>
    /// Parent transform whose children each carry a DiceRoller; ResetAllDice walks them. It is
    /// static and stays null until InitialiseGame finds "Object_DiceRoll", and ResetAllDice does
    /// nothing while it is null.
    /// </summary>
    private static Transform mpDice = null;
    private CardData mpData = null;
    public CUIScreen mpUIScreen = null;

    // Class Events
    public EGameState meGameState = EGameState.GS_None;
    /// <summary>
    /// State to resume after a detour, such as a tutorial confirm or the CATS selection; Update's
    /// GS_AttachCATS branch jumps to it once an item is chosen.
    /// </summary>
    public EGameState meTargetState = EGameState.GS_None;
    /// <summary>
    /// The house deck not in play: the second deck while on deck one, and deck one's discard pile
    /// once StartSecondDeck has run. SkipCard and ShuffleIntoOtherDeck reach into it.
    /// </summary>
    public List<StatsCardBase> mlOtherDeck = null;
    /// <summary>
    /// Index 0 is the card being played; it stays at the front until DestroyCurrentCard or
    /// ShuffleIntoOtherDeck removes it, so mlCurrentDeck[1] is the next card.
    /// </summary>
    public List<StatsCardBase> mlCurrentDeck = null;
    /// <summary>
    /// Discard pile that matches mlCurrentDeck. Announcements use its count plus one as the current
    /// card number, and RetraceSteps moves cards from it back into the deck.
    /// </summary>
    public List<StatsCardBase> mlCurrentDiscard = null;
    /// <summary>
    /// Scratch list for the "DestroyEquipment" effect with selection "All": lost items are gathered
    /// here to build the message, then it is cleared at once.
    /// </summary>
    public List<WeaponInfo> mlDestroyEquip = null;
    private Animation mpCardAnimation = null;
    public CMessageBoxOverlay mpMessageBox = null;
    /// <summary>
    /// Scene component that shows the current card; SetCardData changes which stats card it shows,
    /// and its mpStatsCard is read to match item effects to the card type.
    /// </summary>
    public HouseCard mpHouseCard = null;
    public bool mbShowTutorial = false;
    public GameObject mpHouseCardObject = null;
    public GameObject mpBoardPanel = null;
    /// <summary>
    /// Combat rounds fought on the current card. SetCard sets it to 0 and NewCombatRound adds 1. At
    /// 0 the response offers Hide and no Escape; from 1 on it offers Escape and no Hide.
    /// </summary>
    public int mnRound = 0;
    /// <summary>
    /// Per-card modifiers added by "HtHEncounter" and "MarksmanEncounter" effects. SetCard and
    /// DestroyCombatCard set both back to 0.
    /// </summary>
    public int mnHtHCombat = 0;
    public int mnMarksCombat = 0;
    /// <summary>
    /// Set by the "AutoEscape" effect. It makes GS_Escape succeed without a roll and lets Escape be
    /// offered even while mnRoundsEscapeDisabled is above zero; NewCombatRound clears it.
    /// </summary>
    private bool mbAutoEscape = false;
    /// <summary>
    /// Hand-to-hand bonus for the current exchange, written through the HtHModifier property so the
    /// UI follows. GS_EnemyMelee adds to it, and the GS_AttackMelee timer sets it back to 0 before
    /// the result runs.
    /// </summary>
    public int mnHtHModifier = 0;
    /// <summary>
    /// Added to the lucky-shot roll in GS_AttackLucky and shown in GS_StartLucky; NewCombatRound
    /// and SetCard set it back to 0.
    /// </summary>
    public int mnLuckyModifier = 0;
    /// <summary>
    /// Cleared once the player commits to melee, a melee tool or a ranged weapon, so the response
    /// stops offering Ranged; a wandering zombie and "EnableRanged" set it again.
    /// </summary>
    public bool mbRangedAvailable = true;
    /// <summary>
    /// Set by a lost or drawn melee round; MeleeLose and the GS_LoseEquipment branch read it to
    /// decide whether a lucky shot is offered.
    /// </summary>
    public bool mbLuckyAvailable = false;
    /// <summary>
    /// Cleared by most combat actions and by a failed hide. The response offers Hide only on round
    /// 0, with no bypass, an enemy without HideImmunity and the hiding skill.
    /// </summary>
    public bool mbHideAvailable = false;
    /// <summary>
    /// Counted down by NewCombatRound while above zero; Escape is offered only when it is 0, unless
    /// mbAutoEscape is set.
    /// </summary>
    public int mnRoundsEscapeDisabled = 0;
    // Timer Variables
    public float mfTimer = 0.0f;
    public float mfTimerMax = 2.0f;
    /// <summary>
    /// GS_AttackEffect waits for this flag, clears it, and then runs mdProcessRoll.
    /// </summary>
    public bool mbAnimationEnded = false;
    public bool mbNewRound = false;
    /// <summary>
    /// Item picked on a selection screen. Each picking state sets it to null on entry, and the
    /// matching Update branch waits until it is non-null, acts and clears it again.
    /// </summary>
    public WeaponInfo mpCurrentItem = null;
    /// <summary>
    /// Copy of the item that triggered "AvoidTrap". TrapSuccess and TrapFail may run after Update
    /// has already cleared mpCurrentItem, so they read this copy instead.
    /// </summary>
    public WeaponInfo mpTrapItem = null;
    /// <summary>
    /// Rounds left before a "DestroyDelayed" effect removes the combat card; 0 means nothing is
    /// pending. NewCombatRound counts it down and destroys the card when it reaches 0.
    /// </summary>
    public int mnDeathDelayed = 0;
    /// <summary>
    /// Player side of the current test. It holds different things per state: a stat roll, a reflex
    /// target, hand-to-hand total, lucky roll or heal amount.
    /// </summary>
    public int mnPlayerVar = 0;
    public int mnEnemyVar = 0;
    /// <summary>
    /// Index into mpPlayer.mlStats during character creation; it only grows, and reaching the
    /// list's count ends stat rolling.
    /// </summary>
    public int mnStatVar = 0;
    /// <summary>
    /// A thrown knife taken out of Equipment by RangedAttack. DestroyCombatCard gives it back;
    /// EscapeWin drops it for good.
    /// </summary>
    private WeaponInfo mpKnifeThrown = null;
    /// <summary>
    /// Queue of pending wandering-zombie checks filled by "ZombieWait": a null entry is a check
    /// with no zombie. DestroyCombatCard drains it when combat ends, and SetCard clears it.
    /// </summary>
    private List<StatsCardBase> mlWanderingChecks = null;
    /// <summary>
    /// Every card the player must still deal with on this house card: the dealt card plus any
    /// zombies added by effects.
    /// </summary>
    public List<StatsCardBase> mlCurrentCombat = null;
    /// <summary>
    /// The card currently being fought. GS_SelectEnemy sets it to null, and a later selection
    /// elsewhere fills it before Update moves on.
    /// </summary>
    public StatsCardBase mpCurrentCombat = null;
    /// <summary>
    /// The house card as dealt, kept while mpCurrentCombat moves to zombies; checks such as the
    /// Darkness skip filter and "Pit" climbing read this card.
    /// </summary>
    public StatsCardBase mpCurrentCard = null;
    public delegate void ProcessRoll();
    /// <summary>
    /// Deferred outcome. GS_AttackRoll, GS_AttackReflex, GS_AttackMarksman, GS_AttackMelee and
    /// GS_AttackEffect call it once and set it back to null.
    /// </summary>
    public ProcessRoll mdProcessRoll = null;
    // Music Controls
    private static string LastMusic = null;
    private static string NextMusic = null;
    /// <summary>
    /// Half of the last ReduceTime amount with integer division, or the raw time from a "Wait"
    /// effect on a pit when climbing; only used to fill "%time" in messages.
    /// </summary>
    private int mnTimeLost = 0;
    /// <summary>
    /// Wounds actually taken in the last DeltDamage call after armour, kept for the "%wounds" text
    /// of mine, suicide-agent and pit messages.
    /// </summary>
    private int mnNoWounds = 0;
    /// <summary>
    /// Time value of the last "ZombieWait" effect, shown by the wire and floorboard messages.
    /// </summary>
    private int mnZombieTime = 0;
    private bool mbDisableFlare = false;
    /// <summary>
    /// Copied from the dealt card's Escape flag for enemies and traps, false for other classes; the
    /// response offers Escape only when it is set.
    /// </summary>
    private bool mbCardIsEscapeable = false;
    /// <summary>
    /// Passed to mpUIScreen.SetActions with every button set. InitialiseGame sets it from the
    /// replay flag, and leaving the intro tutorial clears it.
    /// </summary>
    private bool mbTutorialActive = false;
    /// <summary>
    /// Result of the last item effect, set inside ApplyEffect; Update's GS_Item branch resets it,
    /// runs the effects and then branches on it.
    /// </summary>
    private EItemUseage meItemUsage = EItemUseage.IU_None;

    #region CLASS_ACCESSORS
    // Accessors properties
    public EGameState GameState
    {
        // The new value is stored first and the switch then runs that state's entry work. Many
        // cases assign GameState again, which runs the setter again inside this call, so the last
        // assignment decides the final state. Any exception is logged and ends the game through
        // CGameManager.FinishGame.
        set
        {
            // Try game state change
            try
            {
                // Store old state
                EGameState eOldState = meGameState;

                // Stop End Stat Button Flicker
                if (eOldState == EGameState.GS_StatEnd)
                {
                    // Leaving GS_StatEnd resets every UI button, which stops the flashing buttons
                    // left by the stat step.
                    GameObject pUIScreen = CUIManager.GetOverlay("UIScreen");
                    CUIScreen pUI = pUIScreen.GetComponent<CUIScreen>();
                    pUI.ResetAllButtons();
                }

                // Store new state
                meGameState = value;

                // Check against current game state
                switch ( meGameState )
                {
                      
                    case EGameState.GS_Initialise:
                    {
                        // The only button is AT_RollEnd, with the character creation intro text.
                        SetActionButtons();
                        mpMessageBox.SetText(CLocalisationManager.GetText("CharCreation_Start", CLocalisationManager.ETextType.EAllText));
                        break;
                    }

                    case EGameState.GS_StatStart:
                    {
                        // Show Dice Roller
                        Transform pBoardPanelAnchor = GameObject.Find("UI Root (2D)").transform.FindChild("BoardPanel").FindChild("Background").FindChild("Anchor - Center");
                        // The dice are reset on every stat so the previous roll's faces do not
                        // carry over.
                        Transform pDiceBox = pBoardPanelAnchor.FindChild("DiceBoxCharacterCreation/StatRoll");
                        ResetAllDice();

                        // Finished Stats
                        if (mnStatVar >= mpPlayer.mlStats.Count)
                        {
                            GameState = EGameState.GS_StatEnd;
                        }
                        else
                        {
                            SetActionButtons();

                            // On the first stat the title text is hidden and the dice box shown;
                            // later stats reuse the box.
                            if (mnStatVar == 0)
                            {
                                pBoardPanelAnchor.FindChild("DiceBoxCharacterCreation/CharacterCreationTitleText").gameObject.SetActive(false);
                                pDiceBox.gameObject.SetActive(true);
                            }

                            // Each stat entry is a string dictionary. "text", "sprite", "title",
                            // "dice" and "var" are read without a check, and "glow" and "glow2"
                            // are optional highlight paths.
                            mpMessageBox.SetText(CLocalisationManager.GetText(mpPlayer.mlStats[mnStatVar]["text"], CLocalisationManager.ETextType.EAllText));
                            mpUIScreen.ClearStatHighlights();
                            if (mpPlayer.mlStats[mnStatVar].ContainsKey("glow"))
                            {
                                mpUIScreen.SetStatHighlight(mpPlayer.mlStats[mnStatVar]["glow"]);
                            }
                            if (mpPlayer.mlStats[mnStatVar].ContainsKey("glow2"))
                            {
                                mpUIScreen.SetStatHighlight(mpPlayer.mlStats[mnStatVar]["glow2"]);
                            }

                            // The dice box shows the sprite and title of the stat about to be
                            // rolled.
                            pDiceBox.FindChild("StatSprite").GetComponent<UISprite>().spriteName = mpPlayer.mlStats[mnStatVar]["sprite"];
                            pDiceBox.FindChild("StatText").GetComponent<UILabel>().text = mpPlayer.mlStats[mnStatVar]["title"];
                        }
                        break;
                    }

                    case EGameState.GS_StatRolls:
                    {
                        // Hide Buttons
                        ClearActionButtons();
                        // Find Player Stat Roll
                        mnPlayerVar = CGameManager.GetValue(mpPlayer.mlStats[mnStatVar]["dice"], true);
                        break;
                    }

                    case EGameState.GS_RollEnd:
                    {
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_StatEnd:
                    {
                        // Add Laser Lance to Card Select
                        CEquipmentScreen pEquipScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                        // The laser lance is put into the equipment selection if missing. The Find
                        // check keeps repeat visits to this state from adding it twice.
                        StatsEquipmentBase pLancer = pEquipScreen.SelectedEquipment.Find((StatsEquipmentBase e) => { return e.Name == "Item_LaserLance_Name"; });
                        if ( pLancer == null )
                        {
                            StatsEquipmentBase pStats = CStatsManager.GetEquipment.Find((StatsEquipmentBase e) => { return e.Name == "Item_LaserLance_Name"; });
                            pEquipScreen.SelectedEquipment.Add(pStats);
                        }

                        // Poison and radiation bars are drawn against Endurance, which has only
                        // just been rolled.
                        mpUIScreen.SetPoison(Player.mnPoison, Player.mnEndurance);
                        mpUIScreen.SetRadiation(Player.mnRadiation, Player.mnEndurance);

                        // Reset Message
                        mpMessageBox.SetText(CLocalisationManager.GetText("CharCreation_EquipmentSelect", CLocalisationManager.ETextType.EAllText));
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_InitEnd:
                    {
                        // Switch to gameplay dice box
                        Transform pBoardPanelAnchor = GameObject.Find("UI Root (2D)").transform.FindChild("BoardPanel").FindChild("Background").FindChild("Anchor - Center");
                        // Swaps the creation dice box for the gameplay one and shows the house
                        // card, the same switch InitialiseGame makes for a loaded game.
                        pBoardPanelAnchor.FindChild("DiceBoxCharacterCreation").gameObject.SetActive(false);
                        pBoardPanelAnchor.FindChild("DiceBoxGameplay").gameObject.SetActive(true);
                        mpHouseCard.gameObject.SetActive(true); // Activate Card
                        // Caches the first object tagged "Hideable" for other code to show or
                        // hide.
                        mpHouseCardObject = GameObject.FindWithTag("Hideable");
                        // Reset Message
                        mpMessageBox.SetText(CLocalisationManager.GetText("CharCreation_End", CLocalisationManager.ETextType.EAllText));

                        // Set buttons
                        if (eOldState != meGameState)
                        {
                            SetActionButtons();
                        }
                        break;
                    }
                    
                    case EGameState.GS_TutorialInit:
                    {
                        // Intro tutorial: each entry shows the first of six pages not yet
                        // completed, marks it done and goes to GS_TutorialConfirm with
                        // meTargetState back here. Each confirm therefore shows the next page
                        // until all six are done or tutorials are off, and then the else branch
                        // starts play.
                        if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start1) == false)
                        {
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame1Message", CLocalisationManager.ETextType.EAllText));
                            // Page one highlights the clock, then the endurance bar after the
                            // confirm state is set, so both stay highlighted.
                            mpUIScreen.SetStatHighlight("Anchor - TopLeft/Clock");
                            CGameManager.ShowTutorialBox("1");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start1);
                            GameState = EGameState.GS_TutorialConfirm;
                            // Set after GS_TutorialConfirm has built its buttons.
                            mpUIScreen.SetStatHighlight("Anchor - BottomRight/Endurance");
                        }
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start2) == false)
                        {
                            // Page two clears the highlights from page one before and after the
                            // confirm state.
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame2Message", CLocalisationManager.ETextType.EAllText));
                            mpUIScreen.ClearStatHighlights();
                            CGameManager.ShowTutorialBox("2");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start2);
                            GameState = EGameState.GS_TutorialConfirm;
                            mpUIScreen.ClearStatHighlights();
                        }
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start3) == false)
                        {
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame3Message", CLocalisationManager.ETextType.EAllText));
                            CGameManager.ShowTutorialBox("3");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start3);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start4) == false)
                        {
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame4Message", CLocalisationManager.ETextType.EAllText));
                            // Page four lights the equipment button's glow object directly rather
                            // than through SetStatHighlight.
                            mpUIScreen.transform.FindChild("GUILayer/Anchor - TopRight/Button_Equipment/Glow").gameObject.SetActive(true);
                            CGameManager.ShowTutorialBox("4");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start4);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start5) == false)
                        {
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame5Message", CLocalisationManager.ETextType.EAllText));
                            CGameManager.ShowTutorialBox("5");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start5);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Start6) == false)
                        {
                            meTargetState = EGameState.GS_TutorialInit;
                            CMessageBoxOverlay pMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                            pMessageBox.SetText(CLocalisationManager.GetText("Tutorial_NewGame6Message", CLocalisationManager.ETextType.EAllText));
                            CGameManager.ShowTutorialBox("6");
                            pMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Start6);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else
                        {
                            // Disable escort tutorial
                            mbTutorialActive = CGameManager.mbReplayTutorial = false;

                            // Set all selected equipment
                            CEquipmentScreen pEquipScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                            // Each chosen catalogue entry becomes a new WeaponInfo, which holds
                            // the per-run uses and clips, before being given to the player.
                            List<WeaponInfo> pPlayerEquiptment = new List<WeaponInfo>();
                            foreach (StatsEquipmentBase pEquipment in pEquipScreen.SelectedEquipment)
                            {
                                pPlayerEquiptment.Add(new WeaponInfo(pEquipment));
                            }
                            CGameManager.AddEquipment(pPlayerEquiptment);
                            // In point-buy mode the selection's cost is taken from
                            // EquipmentPoints. Otherwise the first chosen item, if any, becomes
                            // the current equipment.
                            if (pEquipScreen.PointSelection == true)
                            {
                                EquipmentPoints -= pEquipScreen.CurrentCost;
                            }
                            else if (pPlayerEquiptment.Count > 0)
                            {
                                CGameManager.SetCurrentEquipment(pPlayerEquiptment[0]);
                            }
                            pEquipScreen.ClearSelection();

                            // Allow game saving
                            CUIManager.GetScreen("Pause").GetComponent<CPauseScreen>().IsSaveEnabled = true;

                            // Checks for CATS beacon
                            WeaponInfo pBeacon = pPlayerEquiptment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_CATS_Name"; });
                            // A CATS beacon among the items sends the player to attach it first;
                            // meTargetState carries GS_SetCard so the GS_AttachCATS branch of
                            // Update deals the first card afterwards.
                            if (pBeacon != null)
                            {
                                GameState = EGameState.GS_AttachCATS;
                                meTargetState = EGameState.GS_SetCard;
                            }
                            else
                            {
                                GameState = EGameState.GS_SetCard;
                            }
                        }

                        break;
                    }

                    case EGameState.GS_SetCard:
                    {
                        // Deals mlCurrentDeck[0] and resets every per-card value; see SetCard.
                        SetCard();
                        // Clears any pending delayed death left from the last card.
                        mnDeathDelayed = 0;
                        // Halfway announcement at the start of the second deck
                        if (mlCurrentDeck == CGameManager.mHouseDeck2 && mlCurrentDeck.Count == 54)
                        {
                            // Shown only while the current deck is the second house deck and still
                            // holds 54 cards.
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_Halfway", CLocalisationManager.ETextType.EAllText));
                            CSoundManager.PlaySFX("SFX_Evil_Laugh");
                        }
                        else if (BypassRounds > 0)
                        {
                            // While a secret passage is active, the passage text is used instead
                            // of a random one. Example: 10 cards discarded and 44 left gives card
                            // "11" of "54".
                            string sText = CLocalisationManager.GetText("Announcement_DefaultTextSecretPassage", CLocalisationManager.ETextType.EAllText);
                            sText = sText.Replace("%deckNumber", mpPlayer.mbSecondDeck ? "Two" : "One");
                            sText = sText.Replace("%cardCurrent", (mlCurrentDiscard.Count + 1).ToString());
                            sText = sText.Replace("%cardTotal", (mlCurrentDiscard.Count + mlCurrentDeck.Count).ToString());
                            mpMessageBox.SetText(sText);
                        }
                        else
                        {
                            // Picks one of the default announcement keys by appending the
                            // NGUITools.RandomRange(1, 4) result to "Announcement_DefaultText".
                            string sText = CLocalisationManager.GetText("Announcement_DefaultText" + NGUITools.RandomRange(1, 4), CLocalisationManager.ETextType.EAllText);
                            sText = sText.Replace("%deckNumber", mpPlayer.mbSecondDeck ? "Two" : "One");
                            sText = sText.Replace("%cardCurrent", (mlCurrentDiscard.Count + 1).ToString());
                            sText = sText.Replace("%cardTotal", (mlCurrentDiscard.Count + mlCurrentDeck.Count).ToString());
                            mpMessageBox.SetText(sText);
                        }
                        // Enters GS_PreAction at once, which offers item and bypass buttons and
                        // lets Update wait for a click on the card.
                        GameState = EGameState.GS_PreAction;
                        break;
                    }

                    case EGameState.GS_Hide:
                    {
                        // GS_AttackRoll is entered first so the dice reset and the buttons clear;
                        // the hide outcome is then decided now and stored for Update to run when
                        // the timer ends.
                        GameState = EGameState.GS_AttackRoll;
                        if ( CGameManager.HideSuccess() )
                        {
                            mdProcessRoll = new ProcessRoll( HideSuccess );
                        }
                        else
                        {
                            mdProcessRoll = new ProcessRoll( HideFail );
                        }
                        break;
                    }

                    case EGameState.GS_PreAction:
                    {
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_TurnCard:
                    {
                        // Turning the card ends any secret-passage bypass still running.
                        BypassRounds = 0;
                        // Sets the reveal message from the card type before the flip animation
                        // starts.
                        SetCardMessage();
                        FlipCard();
                        // Revealing the Darkness calls ExitGame with "EndGame_NoWeapon" when the
                        // player has neither a laser lance with uses left nor an implosion
                        // waistcoat.
                        switch (mpHouseCard.mpStatsCard.Name)
                        {
                            case "Enemy_Darkness_Name":
                            {
                                CSoundManager.PlaySFX("SFX_Evil_Laugh");
                                WeaponInfo pLaserLance = Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_LaserLance_Name"; });
                                if (pLaserLance == null || pLaserLance.mnWeaponUses == 0)
                                {
                                    if (Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_ImplosionWaistcoat_Name"; }) == null)
                                    {
                                        CGameManager.ExitGame("EndGame_NoWeapon");
                                    }
                                }
                                break;
                            }

                            case "Trap_Lunatic_Name":
                            {
                                CSoundManager.PlaySFX("SFX_Crazy_Laugh");
                                break;
                            }
                        }
                        
                        GameState = EGameState.GS_Timer;
                        break;
                    }

                    case EGameState.GS_Timer:
                    {
                        // Reduce Time and change skip
                        ReduceTime(1);
                        // Turning a card costs one time unit. Radiation is sampled so the
                        // radiation tutorial can fire if encounter effects give the first dose.
                        int nCheckedRadiation = mpPlayer.mnRadiation;

                        // Enemy Encounter Effects
                        if (mpCurrentCombat.Class == "Enemy")
                        {
                            // Encounter effects fire as soon as an enemy is revealed, before any
                            // player action; mpCurrentCombat is the dealt card at this point.
                            StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                            if (pEnemy.EncounterEffects != null)
                            {
                                foreach (CombatEffect pEffect in pEnemy.EncounterEffects)
                                {
                                    ApplyCombatEffect(pEffect);
                                }
                            }
                        }

                        // Enemy tutorial
                        if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Enemy) == false && mpCurrentCard.Class == "Enemy")
                        {
                            // The enemy tutorial goes to its confirm first and keeps the real next
                            // state in meTargetState.
                            if (mlCurrentCombat.Count > 1)
                            {
                                meTargetState = EGameState.GS_SelectEnemy;
                            }
                            else
                            {
                                meTargetState = EGameState.GS_Responce;
                            }
                            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Enemy", CLocalisationManager.ETextType.EAllText));
                            mpMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Enemy);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else if (nCheckedRadiation != mpPlayer.mnRadiation && nCheckedRadiation == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Radiation) == false)
                        {
                            // Fires only when radiation rose from exactly 0 during this step.
                            meTargetState = EGameState.GS_Responce;
                            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Radiation", CLocalisationManager.ETextType.EAllText));
                            mpMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Radiation);
                            GameState = EGameState.GS_TutorialConfirm;
                        } // Clear and Empty
                        else if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Clear) == false && (mpCurrentCombat.Class == "Clear" || mpCurrentCombat.Class == "Empty"))
                        {
                            // Tutorial checks are tried in order, enemy then radiation then clear
                            // or empty, so at most one tutorial shows per card turn.
                            meTargetState = EGameState.GS_Responce;
                            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Clear", CLocalisationManager.ETextType.EAllText));
                            mpMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_Clear);
                            GameState = EGameState.GS_TutorialConfirm;
                        } // Normal
                        else
                        {
                            // Zombies added by encounter effects make the combat list longer than
                            // one, so the player must pick a target first.
                            if (mlCurrentCombat.Count > 1)
                            {
                                GameState = EGameState.GS_SelectEnemy;
                            }
                            else
                            {
                                GameState = EGameState.GS_Responce;
                            }
                        }
                        break;
                    }

                    case EGameState.GS_Responce:
                    {
                        // Final attempt to stop the game from being unbeatable
                        if (mpCurrentCombat.Name == "Enemy_Darkness_Name")
                        {
                            // Checked on every response, not only on reveal, because the lance's
                            // uses can run out during the fight.
                            if (Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_ImplosionWaistcoat_Name"; }) == null)
                            {
                                WeaponInfo pLaserLance = Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_LaserLance_Name"; });
                                if (pLaserLance == null || pLaserLance.mnWeaponUses == 0)
                                {
                                    CGameManager.ExitGame("EndGame_NoWeapon");
                                }
                            }
                        }

                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_ResponceLucky:
                    {
                        // The lucky-shot tutorial, if still pending, runs first and returns to
                        // this state through meTargetState.
                        ResetAllDice();

                        // Lucky shot tutorial
                        if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_LuckyShot) == false)
                        {
                            meTargetState = EGameState.GS_ResponceLucky;
                            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_LuckyShot", CLocalisationManager.ETextType.EAllText));
                            mpMessageBox.SetHighlightState(true);
                            CGameManager.SetTutorialComplete(ETutorial.T_LuckyShot);
                            GameState = EGameState.GS_TutorialConfirm;
                        }
                        else
                        {
                            SetActionButtons();
                        }
                        break;
                    }

                    case EGameState.GS_Ranged:
                    {
                        // Clearing the item makes the GS_Ranged branch of Update wait until the
                        // selection screen picks a weapon. The list holds ranged cards valid
                        // against the target type.
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(CGameManager.GetCards("Ranged", mpCurrentCombat.Type));
                        // The last SetOptions argument hands the selection screen GS_Responce as
                        // its state.
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_Responce);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectWeaponText", CLocalisationManager.ETextType.EAllText);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_Melee:
                    {
                        mpCurrentItem = null;
                        // When the player holds no melee cards no screen opens. Update's GS_Melee
                        // branch then goes on to GS_EnemyMelee when no active melee card exists.
                        List<WeaponInfo> pMelees = CGameManager.GetCards("Melee");
                        if (pMelees.Count > 0)
                        {
                            CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                            pScreen.CardSelect(pMelees);
                            pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectWeaponText", CLocalisationManager.ETextType.EAllText);
                            pScreen.SetOptions(true, true, true, true, true, EGameState.GS_Responce);                     
                            CUIManager.SetActiveScreen("EquipmentSelection");
                        }
                        break;
                    }

                    case EGameState.GS_MeleeTool:
                    {
                        mpCurrentItem = null;
                        // Same picking pattern, with melee tools valid against the target type.
                        List<WeaponInfo> pMeleeTools = CGameManager.GetCards("MeleeTool", mpCurrentCombat.Type);
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(pMeleeTools);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectItemText", CLocalisationManager.ETextType.EAllText);
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_Responce);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_LuckyShot:
                    {
                        mpCurrentItem = null;
                        // A lucky shot is offered only against enemies, so the combat card is cast
                        // to StatsEnemy; only "Active" ranged cards for its type are listed.
                        StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(CGameManager.GetCards("Ranged", pEnemy.Type, "Active"));
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectWeaponText", CLocalisationManager.ETextType.EAllText);
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_ResponceLucky);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_TrapTool:
                    {
                        mpCurrentItem = null;
                        // Trap tools are filtered by the trap's type and the "Active" ability;
                        // Update applies the chosen tool.
                        StatsTrap pTrap = (StatsTrap)mpCurrentCombat;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(CGameManager.GetCards("TrapTool", pTrap.Type, "Active"));
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectItemText", CLocalisationManager.ETextType.EAllText);
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_Responce);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_Item:
                    {
                        mpCurrentItem = null;     
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>(); 
                        List<WeaponInfo> pItemCards = new List<WeaponInfo>();
                        // Two sources of usable items: items valid against this card type on its
                        // back, and items matched by card back name; an item in both is listed once.
                        pItemCards.AddRange(CGameManager.GetCards("Item", mpCurrentCombat.Type, "Back"));
                        pItemCards.AddRange(CGameManager.GetCardsFromBack("Item", mpCurrentCombat.CardBack).FindAll(w => !pItemCards.Contains(w)));

                        // Items with a skip effect are withheld on the Darkness card, and items
                        // with "SkipNonTrap" on a trap, so the Darkness and traps cannot be
                        // skipped. SetActionButtons uses the same filter.
                        if (mpCurrentCard.Identifier == "Darkness01")
                        {
                            pItemCards.RemoveAll( (WeaponInfo e) => { return e.mpEquipment.CardEffects.Find((CardEffect f) => { return f.IType == "SkipCard" || f.IType == "SkipNonTrap"; }) != null; });
                        }
                        else if (mpCurrentCard.Class == "Trap")
                        {
                            pItemCards.RemoveAll( (WeaponInfo e) => { return e.mpEquipment.CardEffects.Find((CardEffect f) => { return f.IType == "SkipNonTrap"; }) != null; });
                        }

                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectItemText", CLocalisationManager.ETextType.EAllText);
                        pScreen.CardSelect(pItemCards);
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_PreAction);   
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_LoseEquipment:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        // Every item is listed and Update's GS_LoseEquipment branch removes the
                        // chosen one.
                        pScreen.CardSelect(Equipment);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_Discard", CLocalisationManager.ETextType.EAllText);
                        pScreen.SetOptions(false, true, false, true, true, EGameState.GS_None);          
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_AttachCATS:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        // Lists only items that accept a CATS beacon; Update marks the chosen one
                        // and spends a beacon use.
                        pScreen.SetOptions(true, true, true, true, false, EGameState.GS_None);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_CATS", CLocalisationManager.ETextType.EAllText);
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; }));          
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_SelectEnemy:
                    {
                        // With mpCurrentCombat null, Update's GS_SelectEnemy branch waits until a
                        // selection fills it.
                        mpCurrentCombat = null;
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_DumpItem:
                    {
                        mpCurrentItem = null;
                        List<string> pCodes = new List<string>();

                        // The dump card's identifier picks the equipment code allowed on the
                        // equipment screen ("D", "C" or "G"); SetActionButtons uses the same
                        // mapping.
                        switch (mpCurrentCombat.Identifier)
                        {
                            case "Dump01" :
                            {
                                pCodes.Add("D");
                                break;
                            }
                            case "Dump02" :
                            {
                                pCodes.Add("C");
                                break;
                            }
                            case "Dump03" :
                            {
                                pCodes.Add("G");
                                break;
                            }
                        }

                        // The equipment screen is opened, then its selection is cleared and
                        // limited to the dump's code, with a pick required before confirming.
                        CUIManager.SetActiveScreen("Equipment");
                        CEquipmentScreen pScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                        pScreen.ClearSelection();
                        pScreen.SetOptions(true, false, false, EGameState.GS_None);
                        pScreen.SetAllowedCodes(pCodes, true);
                        pScreen.ConfirmEnable = true;
                        pScreen.BackEnable = true;
                        pScreen.RequireSelection = true;
                        break;
                    }

                    case EGameState.GS_DumpRefil:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        // Lists items that are kept when empty and are below full uses; Update's
                        // GS_DumpRefil branch tops the chosen one up for free.
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.Discard == false && e.mnWeaponUses != e.mpEquipment.Uses; }));
                        pScreen.SetOptions(false, true, true, true, true, EGameState.GS_Responce);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectRefill", CLocalisationManager.ETextType.EAllText);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_ExitRefill:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.Discard == false && e.mnWeaponUses != e.mpEquipment.Uses; }));
                        // Same list as the dump refill, but it returns to GS_EnterBuilding and
                        // Update charges 2 equipment points.
                        pScreen.SetOptions(false, true, true, true, true, EGameState.GS_EnterBuilding);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectRefill", CLocalisationManager.ETextType.EAllText);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_DumpSpare:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        // A spare clip can go to any CATS-capable item; Update adds one clip to
                        // it.
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; }));
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_Responce);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectClip", CLocalisationManager.ETextType.EAllText);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_ExitSpare:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; }));
                        // Exit-building version of the spare clip, paid with 2 equipment points in
                        // Update.
                        pScreen.SetOptions(true, true, true, true, true, EGameState.GS_EnterBuilding);
                        pScreen.TextInfo = CLocalisationManager.GetText("EquipmentSelect_SelectClip", CLocalisationManager.ETextType.EAllText);
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_RestReload:
                    {
                        mpCurrentItem = null;
                        CEquipmentSelectionScreen pScreen = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                        // Lists items with a clip in hand and fewer than full uses; Update spends
                        // a clip, refills uses and spends one time unit.
                        pScreen.CardSelect(Equipment.FindAll((WeaponInfo e) => { return (e.mnClips > 0 && e.mnWeaponUses != e.mpEquipment.Uses); }));
                        pScreen.SetOptions(false, true, true, true, true, EGameState.GS_EndCard);        
                        CUIManager.SetActiveScreen("EquipmentSelection");
                        break;
                    }

                    case EGameState.GS_Escape:
                    {
                        // Dice and buttons are cleared before either escape path so no stale faces
                        // or buttons show.
                        ResetAllDice();
                        ClearActionButtons();

                        // An active auto escape succeeds at once, with no roll and no timer.
                        if (mbAutoEscape == true)
                        {
                            EscapeWin();
                        }
                        else
                        {
                            // The escape result is decided now by CGameManager.HasEscaped and
                            // shown after the GS_AttackRoll timer.
                            GameState = EGameState.GS_AttackRoll;
                            if ( CGameManager.HasEscaped((StatsEnemy)mpCurrentCombat) == true )
                            {
                                mdProcessRoll = new ProcessRoll( EscapeWin );
                            }
                            else
                            {
                                mdProcessRoll = new ProcessRoll( EscapeLose );
                            }
                        }
                        break;
                    }

                    case EGameState.GS_EnemyMelee:
                    {
                        // Buttons stay hidden while the enemy's melee roll resolves; Update moves
                        // on to GS_StartMelee when the timer ends.
                        ClearActionButtons();
                        ResetAllDice();

                        // Check for efffects first to see if damage is delt
                        bool bHasDelt = false;
                        // Enemy melee effects run first. If any of them takes over the round, for
                        // example by destroying equipment or the card, the normal attack is
                        // skipped.
                        StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;
                        if (pStatsEnemy.MeleeEffects != null)
                        {
                            foreach (CombatEffect pCombatEffect in pStatsEnemy.MeleeEffects)
                            {
                                // Only the first true result sets the flag, but every effect in
                                // the list still runs.
                                if (ApplyCombatEffect(pCombatEffect) == true && bHasDelt == false)
                                {
                                    bHasDelt = true;
                                }
                            }
                        }

                        // Normal melee attack
                        if (bHasDelt == false)
                        {
                            // A normal melee exchange shuts off ranged and hiding for this fight.
                            // The enemy total is its CGameManager.EnemyDiceRoll result plus
                            // Rating.
                            mnLuckyModifier = 0;
                            mbRangedAvailable = false;
                            mbHideAvailable = false;
                            mnEnemyVar = CGameManager.EnemyDiceRoll(1, 2, 6, 0) + pStatsEnemy.Rating;
                        }
                        else
                        {
                            // The effect has already chosen the next state, so the method returns
                            // without the modifiers below.
                            mpCurrentItem = null;
                            return;
                        }

                        // Increase Enemy Variables
                        int nModifier = 0;
                        // Adds passive hand-to-hand "StatIncrease" bonuses from all equipment,
                        // active ones of the chosen weapon, a -1 at night (GameTime 60 or less)
                        // unless a "NegateNight" effect applies, and the card's mnHtHCombat.
                        int nTotalMod = 0;
                        List<CardEffect> pStatModifier = CGameManager.GetValidEffects(Equipment, mpCurrentCombat.Type, "HtH", "StatIncrease", "Passive");
                        foreach (CardEffect pEffect in pStatModifier)
                        {
                            nModifier = CGameManager.GetValue(pEffect.IValue);
                            Debug.Log("Passive Modifier: " + nModifier);
                            nTotalMod += nModifier;
                        }
                        // The weapon's own active bonuses count only when a weapon was chosen;
                        // bare hands skip this.
                        if (mpCurrentItem != null)
                        {
                            foreach (CardEffect pEffect in mpCurrentItem.mpEquipment.CardEffects)
                            {
                                if (CGameManager.IsValidEffect(pEffect, mpCurrentCombat.Type, "HtH", "StatIncrease", "Active") == true)
                                {
                                    nModifier = CGameManager.GetValue(pEffect.IValue);
                                    Debug.Log("Weapon Modifier: " + nModifier);
                                    nTotalMod += nModifier;
                                }
                            }
                        }

                        // The same 60 threshold at which ReduceTime announces nightfall.
                        if (GameTime <= 60)
                        {
                            if (CGameManager.GetValidEffects(Equipment, mpCurrentCombat.Type, string.Empty, "NegateNight", string.Empty).Count == 0)
                            {
                                Debug.Log("Night Time -1 HtH");
                                nTotalMod--;
                            }
                            else
                            {
                                Debug.Log("Night Time: Night Vision");
                            }
                        }
                        
                        // Adds to the current modifier rather than replacing it. Example: passive
                        // +1, weapon +2, night -1 and mnHtHCombat 0 raise HtHModifier by 2.
                        HtHModifier += nTotalMod;
                        HtHModifier += mnHtHCombat;

                        break;
                    }

                    case EGameState.GS_AttackMelee:
                    {
                        // nBase is the enemy total minus the player total, the same measure
                        // GS_StartMelee showed. Below 2 is an automatic win and above 12 an
                        // automatic loss; otherwise MeleeAttack rolls and stores the result.
                        int nBase = mnEnemyVar - mnPlayerVar;
                        if (nBase < 2)
                        {
                            HtHModifier = 0;
                            MeleeWin();
                        }
                        else if (nBase > 12)
                        {
                            HtHModifier = 0;
                            MeleeLose();  
                        }
                        else
                        {
                            ClearActionButtons();
                            MeleeAttack();
                        }                        
                        break;
                    }

                    case EGameState.GS_AttackLucky:
                    {
                        ResetAllDice();
                        ClearActionButtons();
                        // The lucky roll plus mnLuckyModifier and a CATS bonus of 1 becomes the
                        // total LuckyAttack reads when the timer ends.
                        mnPlayerVar = CGameManager.DiceRoll(1, 1, 6, 0, true);
                        mnPlayerVar += mnLuckyModifier + (mpCurrentItem.mbCats == true ? 1 : 0);   
                        break;
                    }

                    case EGameState.GS_AttackReflex:
                    {
                        ResetAllDice();
                        ClearActionButtons();
                        mbHideAvailable = false;
                        // The reflex test is decided now against the target set in GS_StartReflex
                        // and run by Update after the timer.
                        if ( CGameManager.ReflexTest(mnPlayerVar) == true )
                        {
                            mdProcessRoll = new ProcessRoll( ReflexWin );
                        }
                        else
                        {
                            mdProcessRoll = new ProcessRoll( ReflexLose );   
                        }
                        break;  
                    }

                    case EGameState.GS_AttackMarksman:
                    {   
                        ClearActionButtons();                     
                        ResetAllDice();
                        // The required score is the weapon's hit value against the target type
                        // minus marksman, the card's mnMarksCombat and a CATS bonus of 2. Example:
                        // hit value 9, marksman 1, no card modifier, CATS fitted gives 6, which
                        // goes to a roll.
                        int nBase = CGameManager.GetHitValueFromType(mpCurrentCombat.Type, (StatsWeapon)mpCurrentItem.mpEquipment);                        
                        int nCatsBonus = (mpCurrentItem.mbCats == true ? 2 : 0);
                        nBase -= (mpPlayer.mnMarksman + mnMarksCombat + nCatsBonus);
                        // Below 3 hits without a roll and above 12 misses without one; both still
                        // spend a use here, because only RangedAttack spends its own use.
                        if ( nBase < 3 )
                        {
                            UseItem(mpCurrentItem);
                            RangedWin();
                        }
                        else if ( nBase > 12 )
                        {
                            UseItem(mpCurrentItem);
                            RangedLose();
                        }
                        else if ( RangedAttack(true) == true )
                        {
                            mdProcessRoll = new ProcessRoll( RangedWin );
                        }
                        else
                        {
                            mdProcessRoll = new ProcessRoll( RangedLose );
                        }
                        break;
                    }

                    case EGameState.GS_AttackRoll:
                    {
                        ClearActionButtons();
                        ResetAllDice();
                        break;
                    }

                    case EGameState.GS_StartReflex:
                    {
                        // A passive "NoReflex" effect skips the reflex test. Doors have no reflex
                        // test and go straight to aiming.
                        List<CardEffect> pEffectList = CGameManager.GetValidEffects(Equipment, mpCurrentCombat.Type, string.Empty, "NoReflex", "Passive");
                        if (pEffectList.Count > 0)
                        {
                            ReflexWin();
                        }
                        else if (mpCurrentCombat.Type == "Door")
                        {
                            GameState = EGameState.GS_StartMarksman;
                        }
                        else
                        {
                            if (mpCurrentCombat.Class == "Trap")
                            {
                                StatsTrap pTrap = (StatsTrap)mpCurrentCombat;
                                // For a trap the target is reflex minus the trap's save modifier.
                                // Example: reflex 9 and a modifier of 2 give 7, which needs a
                                // roll.
                                mnPlayerVar = mpPlayer.mnReflex - CGameManager.GetValue(pTrap.TrapSaveMod);
                                // A target of 12 or more passes without rolling; return leaves the
                                // setter after ReflexWin has set the next state.
                                if ( mnPlayerVar >= 12 )
                                {
                                    ReflexWin();
                                    return;
                                }
                                else
                                {
                                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ReflexTestTrap", CLocalisationManager.ETextType.EAllText).Replace("%reflexes", mnPlayerVar.ToString()));
                                }
                            }
                            else
                            {
                                // Against an enemy the unmodified reflex is the target, with the
                                // same automatic pass at 12.
                                mnPlayerVar = mpPlayer.mnReflex;
                                if ( mnPlayerVar >= 12 )
                                {
                                    ReflexWin();
                                    return;
                                }
                                else
                                {
                                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootReflex", CLocalisationManager.ETextType.EAllText).Replace("%reflexes", mpPlayer.mnReflex.ToString()));
                                }
                            }
                            // Offers AT_StartReflex, whose action enters GS_AttackReflex.
                            SetActionButtons();
                        }                        
                        break;
                    }

                    case EGameState.GS_StartMarksman:
                    {                        
                        // Same required-score formula as GS_AttackMarksman, worked out here to set
                        // the message.
                        int nBase = CGameManager.GetHitValueFromType(mpCurrentCombat.Type, (StatsWeapon)mpCurrentItem.mpEquipment);
                        int nCatsBonus = (mpCurrentItem.mbCats == true ? 2 : 0);
                        nBase -= (mpPlayer.mnMarksman + mnMarksCombat + nCatsBonus);
                        
                        if (nBase < 3)
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootAutoWin", CLocalisationManager.ETextType.EAllText));
                            // meGameState is written directly so SetActionButtons below offers
                            // AT_AutoMarksman without running the setter for GS_AutoMarksman.
                            meGameState = EGameState.GS_AutoMarksman;
                        }
                        else  if (nBase > 12)
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootAutoLose", CLocalisationManager.ETextType.EAllText));
                            meGameState = EGameState.GS_AutoMarksman;
                        }
                        else if (mpCurrentCombat.Name != "Trap_LockedDoor_Name")
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootRequires", CLocalisationManager.ETextType.EAllText).Replace("%requiredScore", nBase.ToString()));
                        }
                        else
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootRequiresDoor", CLocalisationManager.ETextType.EAllText).Replace("%requiredScore", nBase.ToString()));
                        }
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_StartLucky:
                    {
                        // The announced lucky-shot bonus: mnLuckyModifier plus 1 when CATS is
                        // fitted, the same sum GS_AttackLucky adds to the roll.
                        int nBase = mnLuckyModifier + (mpCurrentItem.mbCats == true ? 1 : 0);
                        string sMessage = CLocalisationManager.GetText("Announcement_LuckyShotOutcomes2", CLocalisationManager.ETextType.EAllText);
                        sMessage = sMessage.Replace("%luckyShot", nBase.ToString());
                        mpMessageBox.SetText(sMessage);
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_StartMelee:
                    {           
                        // Player total is HtH plus the modifier built in GS_EnemyMelee. nBase uses
                        // the same thresholds as GS_AttackMelee: below 2 auto win, above 12 auto
                        // loss.
                        mnPlayerVar = mpPlayer.mnHtH + mnHtHModifier;
                        int nBase = mnEnemyVar - mnPlayerVar;
                        string sMessage = string.Empty;
                        if (nBase < 2)
                        {
                            // Slime gets its own auto-win text because MeleeWin does not destroy
                            // it.
                            if (mpCurrentCombat.Name != "Enemy_Slime_Name")
                            {
                                sMessage = CLocalisationManager.GetText("Announcement_CombatAutoWin", CLocalisationManager.ETextType.EAllText);
                            }
                            else
                            {
                                sMessage = CLocalisationManager.GetText("Announcement_CombatAutoWin_Slime", CLocalisationManager.ETextType.EAllText);
                            }                     
                            meGameState = EGameState.GS_AutoMelee;
                        }
                        else  if (nBase > 12)
                        {
                            sMessage = CLocalisationManager.GetText("Announcement_CombatAutoLose", CLocalisationManager.ETextType.EAllText);
                            meGameState = EGameState.GS_AutoMelee;
                        }
                        else
                        {
                            StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                            // A gap of exactly 12 uses the draw text instead of the normal roll
                            // text.
                            if (nBase < 12)
                            {
                                sMessage = CLocalisationManager.GetText("Announcement_MeleeRoll", CLocalisationManager.ETextType.EAllText);
                            }
                            else
                            {
                                sMessage = CLocalisationManager.GetText("Announcement_MeleeRollDraw", CLocalisationManager.ETextType.EAllText);
                            }
                            sMessage = sMessage.Replace("%targetName", CLocalisationManager.GetText(mpCurrentCombat.Name, CLocalisationManager.ETextType.EAllText));
                            // mnEnemyVar minus Rating gives back the enemy's bare roll. Example:
                            // roll 8, rating 4 and player total 10 show enemy 12, player HtH 10
                            // and a needed roll of 2.
                            sMessage = sMessage.Replace("%targetRoll", (mnEnemyVar - pEnemy.Rating).ToString());
                            sMessage = sMessage.Replace("%targetHtH", pEnemy.Rating.ToString());

                            sMessage = sMessage.Replace("%result", mnEnemyVar.ToString());
                            sMessage = sMessage.Replace("%playerHtH", mnPlayerVar.ToString());
                            sMessage = sMessage.Replace("%playerRoll", (mnEnemyVar - mnPlayerVar).ToString());
                        }
                        mpMessageBox.SetText(sMessage);
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_EndCard:
                    {
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_TutorialConfirm:
                    {
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_ExitBuilding:
                    {
                        SetActionButtons();
                        break;
                    }

                    case EGameState.GS_EnterBuilding:
                    {
                        SetActionButtons();
                        break;
                    }
                }
            }
            catch ( System.Exception e )
            {
                // Any exception during a state change is logged and ends the game rather than
                // leaving it in a half-set state.
                Debug.Log("Exiting From Catch " + e);
                CGameManager.FinishGame();
            }
        }
        get
        {
            return meGameState;
        }
    }
    #endregion

    #region ACTION_METHODS
    /// <summary>
    /// Called when deck one runs out. The player is flagged as on the second deck, deck one's
    /// discard becomes mlOtherDeck, and deck two and its discard become current.
    /// </summary>
    private void StartSecondDeck()
    {
        mpPlayer.mbSecondDeck = true;
        mlOtherDeck = mlCurrentDiscard;
        mlCurrentDeck = CGameManager.mHouseDeck2;
        mlCurrentDiscard = CGameManager.mHouseDeckDiscard2;
    }
    /// <summary>
    /// Ends the fight with mpCurrentCombat. It returns a thrown knife, applies enemy death effects,
    /// takes the card out of mlCurrentCombat, then moves to the next combat card, the next queued
    /// wandering zombie or GS_EndCard.
    /// </summary>
    public void DestroyCombatCard()
    {
        // Reset dice variables
        ResetAllDice();

        // Return thrown knife
        if (mpKnifeThrown != null)
        {
            // A thrown knife comes back to the player's equipment whenever a combat card is
            // finished this way.
            mpPlayer.mpEquipment.Add(mpKnifeThrown);
            mpKnifeThrown = null;
        }

        // Continue to next card
        if (mpCurrentCombat != null)
        {
            // Enemy death effects run before the card is removed, so they still see it as the
            // current combat card.
            if (mpCurrentCombat.Class == "Enemy")
            {
                StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                foreach ( CombatEffect pEffect in pEnemy.DeathEffects )
                {
                    ApplyCombatEffect( pEffect );
                }
            }

            // Defeating a card of type "Darkness" passes "EndGame_Win" to ExitGame.
            if ( mpCurrentCombat.Type == "Darkness" )
            {
                // Final enemy defeated
                CGameManager.ExitGame("EndGame_Win");
            }
            // mpCurrentCombat still refers to the removed card after this line and is used for the
            // checks below.
            mlCurrentCombat.Remove(mpCurrentCombat);
        }
        
        // Reset variables for next round
        if (mpCurrentCombat == null)
        {
            // With no combat card the card simply ends.
            GameState = EGameState.GS_EndCard;
        }
        else
        {
            // Empty and clear cards have no card animation to clear.
            if (mpCurrentCombat.Name != "Other_Empty_Name" && mpCurrentCombat.Name != "Other_Clear_Name") 
            {
                mpHouseCard.ClearAnimation();
            }
            // Per-fight values reset before the next enemy or card.
            mnDeathDelayed = 0;
            mnHtHCombat = 0;
            mnMarksCombat = 0;
            mbAutoEscape = false;

            // ExitGame may have been called above, for example after the Darkness win; without a
            // game object nothing more is done.
            if ( CGameManager.mpGame == null)
            {
                return;
            }

            // Continue back to the next 
            if (mlCurrentCombat.Count <= 0)
            {
                // mlCurrentDeck[0] is still the dealt card. Unless it is the Darkness, queued
                // wandering checks are drained: null checks are dropped, and the first real zombie
                // becomes the combat card and leaves the rest queued for after it is beaten.
                if (mlCurrentDeck[0].Type != "Darkness")
                {
                    // Enemy Wandering Checks
                    while (mlWanderingChecks.Count > 0)
                    {
                        if (mlWanderingChecks[0] != null)
                        {
                            // The zombie is shown on the house card and its encounter effects run
                            // as it arrives.
                            mpCurrentCombat = mlWanderingChecks[0];
                            mpHouseCard.SetCardData(mpCurrentCombat, mbCardIsEscapeable, true);
                            StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                            mlWanderingChecks.RemoveAt(0);
                            if (pEnemy.EncounterEffects != null)
                            {
                                foreach (CombatEffect pEffect in pEnemy.EncounterEffects)
                                {
                                    ApplyCombatEffect(pEffect);
                                }
                            }                            
                            // Returns so the rest of the queue waits until this zombie is
                            // destroyed and DestroyCombatCard runs again.
                            GameState = EGameState.GS_Responce;
                            return;
                        }
                        else
                        {
                            // A null entry is a check where no zombie appeared.
                            mlWanderingChecks.RemoveAt(0);
                        }
                    }
                    // No zombie came, so the card ends.
                    GameState = EGameState.GS_EndCard;
                }
            }
            else
            {
                // Another enemy is still in combat: a time unit passes and the player picks the
                // next target.
                ReduceTime(1);
                GameState = EGameState.GS_SelectEnemy;
            }
            // Only reached when a combat card was handled; every path above clears or replaces the
            // weapon used.
            mpCurrentItem = null;
        }
    }
    /// <summary>
    /// Takes the played card off the front of mlCurrentDeck. Cards flagged Destroy go to
    /// CGameManager.mDestroyedCards, others to the discard pile. Each call also counts down a
    /// secret-passage bypass and switches to deck two when deck one is empty.
    /// </summary>
    public void DestroyCurrentCard()
    {
        // Check for destroy flag and put the card into the discard pile
        if (mlCurrentDeck[0].Destroy == true)
        {
            // Destroyed cards never return through RetraceSteps, which only draws from the discard
            // pile.
            CGameManager.mDestroyedCards.Add(mlCurrentDeck[0]);
        }
        else
        {
            mlCurrentDiscard.Add(mlCurrentDeck[0]);
        }

        // Remove the card from the deck
        mlCurrentDeck.RemoveAt(0);

        // Reduce secret passageway
        if (BypassRounds > 0)
        {
            // A secret passage lasts for this many discarded cards.
            BypassRounds--;
        }

        // Check for second deck
        if (mlCurrentDeck.Count == 0)
        {
            // On deck two an empty deck is only logged; there is no further deck to switch to.
            if (mpPlayer.mbSecondDeck == true)
            {
                Debug.Log("Error: No Cards Left");
                return;
            }
            else
            {
                Debug.Log("Starting Deck 2");
                // Deck one is exhausted, so play continues from deck two.
                StartSecondDeck();
            }
        }
    }
    #endregion

    #region CLASS GETTER/SETTERS
    /// <summary>
    /// The stat properties below are also the targets of the reflection call in Update's
    /// GS_StatRolls branch, so their names must match the "var" values in mpPlayer.mlStats.
    /// </summary>
    public PlayerStats Player
    {
        get
        {
            return mpPlayer;
        }
    }
    public EGameDifficulty Difficulty
    {
        get
        {
            return mpPlayer.meDifficulty;
        }
        set
        {
            mpPlayer.meDifficulty = value;
        }
    }
    /// <summary>
    /// Clamped to 0 through WoundsMax. Example: setting 9 with a maximum of 7 stores 7, and setting
    /// -2 stores 0.
    /// </summary>
    public int Wounds
    {
        get
        {
            return mpPlayer.mnWounds;
        }
        set
        {
            // The UI is refreshed before the death check, so the empty bar shows before ExitGame
            // is called.
            mpPlayer.mnWounds = Mathf.Clamp(value, 0, WoundsMax);
            mpUIScreen.SetWounds(mpPlayer.mnWounds, mpPlayer.mnWoundsMax);

            // Check for death
            if (Wounds <= 0)
            {
                // Reaching 0 wounds calls ExitGame with "EndGame_Wounds"; DeltDamage checks the
                // same value afterwards to stop its own flow.
                CGameManager.ExitGame("EndGame_Wounds");
            }
        }
    }
    /// <summary>
    /// Clamped to 1 through 18; current wounds are not changed, so the bar may show a value above a
    /// lowered maximum.
    /// </summary>
    public int WoundsMax
    {
        get
        {
            return mpPlayer.mnWoundsMax;
        }
        set
        {
            mpPlayer.mnWoundsMax = Mathf.Clamp(value, 1, 18);
            mpUIScreen.SetWounds(mpPlayer.mnWounds, mpPlayer.mnWoundsMax);
        }
    }
    /// <summary>
    /// Write-only creation setter: it sets the maximum, clamped to 1 through 18, and fills current
    /// wounds to it.
    /// </summary>
    public int InitialWoundsMax
    {
        set
        {
            Player.mnWoundsMax = Mathf.Clamp(value, 1, 18);
            Player.mnWounds = Player.mnWoundsMax;
            mpUIScreen.SetWounds(mpPlayer.mnWounds, mpPlayer.mnWoundsMax);
        }
    }
    /// <summary>
    /// Clamped to 6 through 12. The reflex test treats 12 as an automatic pass, and
    /// "ReduceRandomStat" only lowers reflex above 6.
    /// </summary>
    public int Reflex
    {
        get
        {
            return mpPlayer.mnReflex;
        }
        set
        {
            // Refreshes the reflex display with the clamped value.
            Player.mnReflex = Mathf.Clamp(value, 6, 12);
            mpUIScreen.SetReflex(Player.mnReflex);
        }
    }
    public int Marksman
    {
        get
        {
            return mpPlayer.mnMarksman;
        }
        set
        {
            // Clamped to -2 through 3; the value is subtracted from a weapon's hit value when
            // shooting.
            Player.mnMarksman = Mathf.Clamp(value, -2, 3);
            mpUIScreen.SetMarksman(Player.mnMarksman);
        }
    }
    /// <summary>
    /// Write-only creation setter: the rolled dice value is converted by
    /// CStatsManager.GetMarksmanValueFromDice before the same -2 to 3 clamp.
    /// </summary>
    public int InitialMarksman
    {
        set
        {
            Player.mnMarksman = Mathf.Clamp(CStatsManager.GetMarksmanValueFromDice(value), -2, 3);
            mpUIScreen.SetMarksman(Player.mnMarksman);
        }
    }
    public int HtH
    {
        get
        {
            return mpPlayer.mnHtH;
        }
        set
        {
            // Clamped to 7 through 13; "ReduceRandomStat" only lowers it above 7.
            Player.mnHtH = Mathf.Clamp(value, 7, 13);
            mpUIScreen.SetHtH(Player.mnHtH);
        }
    }
    public int Endurance
    {
        get
        {
            return mpPlayer.mnEndurance;
        }
        set
        {
            // Clamped to 1 through 30. Poison and radiation are capped at this value and are fatal
            // when they reach it.
            Player.mnEndurance = Mathf.Clamp(value, 1, 30);
            mpUIScreen.SetEndurance(Player.mnEndurance);
        }
    }
    public int Poison
    {
        get
        {
            return mpPlayer.mnPoison;
        }
        set
        {
            // Clamped to 0 through Endurance, so the death test below is met exactly when poison
            // is capped at Endurance. Example: Endurance 8, poison 7 plus 3 stores 8 and calls
            // ExitGame with "EndGame_Venom".
            Player.mnPoison = Mathf.Clamp(value, 0, Player.mnEndurance);
            mpUIScreen.SetPoison(Player.mnPoison, Player.mnEndurance);

            // Check for death
            if (Player.mnPoison >= Player.mnEndurance)
            {
                // Death by venom; Radiation works the same with "EndGame_Radiation".
                CGameManager.ExitGame("EndGame_Venom");
            }
        }
    }
    public int Radiation
    {
        get
        {
            return mpPlayer.mnRadiation;
        }
        set
        {
            // Same clamp to Endurance as Poison, with the death check at equality.
            Player.mnRadiation = Mathf.Clamp(value, 0, Player.mnEndurance);
            mpUIScreen.SetRadiation(Player.mnRadiation, Player.mnEndurance);

            // Check for death
            if (Player.mnRadiation >= Player.mnEndurance)
            {
                CGameManager.ExitGame("EndGame_Radiation");
            }
        }
    }
    /// <summary>
    /// Unclamped; ReduceTime does all time changes and the 90, 60, 30 and 0 checks, while this only
    /// stores and displays the value.
    /// </summary>
    public int GameTime
    {
        get
        {
            return mpPlayer.mnCurrentTime;
        }
        set
        {
            // Refreshes the clock display on every change.
            Player.mnCurrentTime = value;
            mpUIScreen.SetTime(Player.mnCurrentTime);
        }
    }
    /// <summary>
    /// GameScore and HardScore change together through DeltaScore.
    /// </summary>
    public int GameScore
    {
        get
        {
            return mpPlayer.mnScore;
        }
        set
        {
            mpPlayer.mnScore = value;
        }
    }
    public int HardScore
    {
        get
        {
            return mpPlayer.mnScoreHardmode;
        }
        set
        {
            mpPlayer.mnScoreHardmode = value;
        }
    }
    /// <summary>
    /// The player's own list, not a copy, so Add and Remove through it change mpPlayer.mpEquipment.
    /// </summary>
    public List<WeaponInfo> Equipment
    {
        get
        {
            return mpPlayer.mpEquipment;
        }
    }
    public int EquipmentPoints
    {
        get
        {
            return mpPlayer.mnEquipmentPoints;
        }
        set
        {
            mpPlayer.mnEquipmentPoints = value;
        }
    }
    /// <summary>
    /// The setter stores value - 1 as ESkillType, so a roll of 1 selects the member numbered 0; it
    /// also shows the skill and its description.
    /// </summary>
    public int InitialSkill
    {
        get
        {
            return (int)mpPlayer.meSkill;
        }
        set
        {
            // The creation roll is numbered from 1 while the enum is numbered from 0.
            mpPlayer.meSkill = (ESkillType)(value - 1);
            mpUIScreen.SetSkill(mpPlayer.meSkill.ToString());
            mpMessageBox.SetText(CLocalisationManager.GetText("CharCreation_" + mpPlayer.meSkill.ToString(), CLocalisationManager.ETextType.EAllText));
        }
    }
    public ESkillType Skill
    {
        get
        {
            return mpPlayer.meSkill;
        }
        set
        {
            mpPlayer.meSkill = value;
            mpUIScreen.SetSkill(mpPlayer.meSkill.ToString());
        }
    }
    /// <summary>
    /// Every write is pushed to the HtH modifier display.
    /// </summary>
    public int HtHModifier
    {
        get
        {
            return mnHtHModifier;
        }
        set
        {
            mnHtHModifier = value;
            if (mnHtHModifier == 0)
            {
                mpUIScreen.SetHtHModifier(0);
            }
            else
            {
                mpUIScreen.SetHtHModifier(mnHtHModifier);
            }
        }
    }
    /// <summary>
    /// Set by the "ExitBuilding" effect and lowered by "SkipCard"; at card end AT_ExitBuilding is
    /// offered only once it is below zero.
    /// </summary>
    public int ExitRounds
    {
        get
        {
            return mpPlayer.mnExitRounds;
        }
        set
        {
            mpPlayer.mnExitRounds = value;
        }
    }
    /// <summary>
    /// Length of a secret passage in cards. While above zero the pre-action offers AT_Bypass and
    /// the response withholds Hide; DestroyCurrentCard counts it down.
    /// </summary>
    public int BypassRounds
    {
        get
        {
            return mpPlayer.mnBypassRounds;
        }
        set
        {
            mpPlayer.mnBypassRounds = value;
        }
    }
    /// <summary>
    /// Stored in the player record; the shown code only reads and writes it through here.
    /// </summary>
    public bool CardsRevealed
    {
        get
        {
            return mpPlayer.mbRevealed;
        }
        set
        {
            mpPlayer.mbRevealed = value;
        }
    }
    #endregion

    #region CLASS_LIFECYLE
    /// <summary>
    /// Starts a fresh player record for the chosen difficulty; newCards is handed to PlayerStats.
    /// InitialiseGame must follow.
    /// </summary>
    public void CreateGame(EGameDifficulty gameDifficulty, bool newCards)
    {
        mpPlayer = new PlayerStats(newCards);
        mpPlayer.CreatePlayer(gameDifficulty);
    }
    /// <summary>
    /// Builds the session's player record from saved stats through the PlayerStats(PlayerStats)
    /// constructor.
    /// </summary>
    public void LoadGame(PlayerStats playerStats)
    {
        mpPlayer = new PlayerStats(playerStats);
    }
    /// <summary>
    /// Binds the scene objects, picks the decks, resets per-session values and starts either a
    /// loaded game at GS_SetCard or a new game at GS_Initialise. It must run after CreateGame or
    /// LoadGame, since it reads mpPlayer.
    /// </summary>
    public void InitialiseGame(bool bGameLoaded)
    {
        // Scene lookups by tag and name; a missing object here fails at once with a null
        // reference.
        mpBoardPanel = GameObject.FindWithTag("HideBoard");
        // Fills the static dice parent that ResetAllDice uses.
        mpDice = GameObject.Find("Object_DiceRoll").transform;

        // Initialise Overlays
        CUIManager.ShowOverlay("MessageBox", -1);

        // Get Overlays
        mpMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
        // Initialise Variables
        mlDestroyEquip = new List<WeaponInfo>();
        // Combat lists are created here; SetCard and the effects assume they are never null.
        mlWanderingChecks = new List<StatsCardBase>();
        mlCurrentCombat = new List<StatsCardBase>();
        mpCurrentCombat = null;

        // Create House Card
        mpHouseCard = GameObject.Find("UI Root (2D)").transform.FindChild("Card_House_Parent").gameObject.GetComponent<HouseCard>();
        // The house card is set up but kept hidden until GS_InitEnd or a loaded game shows it.
        mpHouseCard.Initialise();
        mpHouseCard.gameObject.SetActive(false);
        // The flip animation that FlipCard plays and SetCard rewinds to frame 0.
        mpCardAnimation = mpHouseCard.transform.FindChild("HouseCard").GetComponent<Animation>();

        // Set UI
        mpUIScreen = CUIManager.GetOverlay("UIScreen").GetComponent<CUIScreen>();
        // The clock shows the stored time even before character creation.
        mpUIScreen.SetTime(GameTime);
        mpUIScreen.ClearStatHighlights();

        // Init decks
        if (mpPlayer.mbSecondDeck == true)
        {
            // A saved game on deck two points mlOtherDeck at deck one's discard, the same layout
            // StartSecondDeck produces.
            mlOtherDeck = CGameManager.mHouseDeckDiscard1;
            mlCurrentDeck = CGameManager.mHouseDeck2;
            mlCurrentDiscard = CGameManager.mHouseDeckDiscard2;
            Debug.Log("Starting at deck 2");
        }
        else
        {
            // A fresh run or a deck-one save plays deck one, with deck two waiting in mlOtherDeck.
            mlOtherDeck = CGameManager.mHouseDeck2;
            mlCurrentDeck = CGameManager.mHouseDeck1;
            mlCurrentDiscard = CGameManager.mHouseDeckDiscard1;
            Debug.Log("Starting at deck 1");
        }
        
        // Set variables
        mbNewRound = false;
        // No item, pending result or delayed death carries over from an earlier session.
        mpCurrentItem = null;
        mpTrapItem = null;
        mdProcessRoll = null;
        mnEnemyVar = 0;
        mnPlayerVar = 0;
        mnDeathDelayed = 0;
        meItemUsage = EItemUseage.IU_None;

        // Set Music Titlescreen for first music update
        CSoundManager.StopMusic("Music_Title");

        // Finally Set state
        if (bGameLoaded == true)
        {
            // Disable escort tutorial
            mbTutorialActive = mbShowTutorial = false;

            // Allow game saving
            CUIManager.GetScreen("Pause").GetComponent<CPauseScreen>().IsSaveEnabled = true;

            // Set some UI stuff for good measure
            mpUIScreen.SetEndurance(Endurance);
            // A loaded game skips creation, so every stat display is filled here and tutorials
            // stay off.
            mpUIScreen.SetMarksman(Marksman);
            mpUIScreen.SetReflex(Reflex);
            mpUIScreen.SetHtH(HtH);
            mpUIScreen.SetWounds(Wounds, WoundsMax);
            Skill = mpPlayer.meSkill;

            // Set music
            if (GameTime > 90)
            {
                // Music is chosen by the stored time on the same 90, 60 and 30 thresholds
                // ReduceTime uses. Example: GameTime 75 picks "Music_Game_02".
                LastMusic = NextMusic = "Music_Game_01";
            }
            else if (GameTime > 60)
            {
                LastMusic = NextMusic = "Music_Game_02";
            }
            else if (GameTime > 30)
            {
                LastMusic = NextMusic = "Music_Game_03";
            }
            else
            {
                LastMusic = NextMusic = "Music_Game_04";
            }
            // LastMusic and NextMusic are equal, so Update does not switch tracks until this one
            // stops.
            CSoundManager.PlayMusic(NextMusic);

            // Display info
            mpUIScreen.SetPoison(Poison, Endurance);
            mpUIScreen.SetRadiation(Radiation, Endurance);
            mpUIScreen.SetTime(GameTime);
            mpUIScreen.SetEndurance(Endurance);

            // Switch to gameplay dice box
            Transform pBoardPanelAnchor = GameObject.Find("UI Root (2D)").transform.FindChild("BoardPanel").FindChild("Background").FindChild("Anchor - Center");
            pBoardPanelAnchor.FindChild("DiceBoxCharacterCreation").gameObject.SetActive(false);
            pBoardPanelAnchor.FindChild("DiceBoxGameplay").gameObject.SetActive(true);
            mpHouseCard.gameObject.SetActive(true);
            // A loaded game starts at dealing the saved current card.
            GameState = EGameState.GS_SetCard;
        }
        else
        {
            // Set music
            LastMusic = NextMusic = "Music_Game_01";
            // A new game always starts on the first game track.
            CSoundManager.PlayMusic(NextMusic);
            // Escort Tutorial
            CGameManager.ResetTutorials();
            // The replay setting decides whether both the tutorial pages and the escort flag are
            // on.
            mbTutorialActive = mbShowTutorial = CGameManager.mbReplayTutorial;
            mpHouseCard.mpHighlight.SetActive(false);
            // Prevent saving
            CUIManager.GetScreen("Pause").GetComponent<CPauseScreen>().IsSaveEnabled = false;
            // Saving stays off until GS_TutorialInit hands out the starting equipment.
            GameState = EGameState.GS_Initialise;
        }
    }
    /// <summary>
    /// Per-frame work: music follow-up, then the branch for the current state. Picking states wait
    /// for mpCurrentItem or mpCurrentCombat to be filled; timed states count mfTimer down and then
    /// run the deferred result. Exceptions end the game the same way the setter does.
    /// </summary>
    public void Update()
    {
        try
        {
            // SetMusic only changes NextMusic, so a new track starts when the one in LastMusic
            // stops playing, not at the moment the time threshold is crossed.
            if (LastMusic != null)
            {
                if (CSoundManager.IsMusicPlaying( LastMusic ) == false)
                {
                    CSoundManager.PlayMusic( NextMusic );
                    LastMusic = NextMusic;
                }
            }

            // States with no case here do nothing per frame.
            switch (meGameState)
            {
                case EGameState.GS_Initialise:
                case EGameState.GS_StatStart:
                case EGameState.GS_StatEnd:
                {
                    break;
                }
                
                case EGameState.GS_PreAction:
                {
                    // A left click is cast from the UI camera; only a hit on the house card itself
                    // turns it.
                    if (Input.GetMouseButtonDown(0))
                    {
                        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;

                        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                        {
                            HouseCard pHouseCard = hit.collider.gameObject.GetComponent<HouseCard>();
                            if (pHouseCard == mpHouseCard)
                            {
                                GameState = EGameState.GS_TurnCard;
                            }
                        }
                    }
                    break;
                }
                
                case EGameState.GS_Responce:
                {
                    break;
                }

                case EGameState.GS_Ranged:
                {
                    // Once a ranged weapon is chosen, ranged and hiding are used up for this card
                    // and the reflex step starts.
                    if (mpCurrentItem != null)
                    {
                        mbRangedAvailable = false;
                        mbHideAvailable = false;
                        GameState = EGameState.GS_StartReflex;
                    }
                    break;
                }

                case EGameState.GS_Melee:
                {
                    // Goes on when a weapon was chosen, or at once when the player has no active
                    // melee card.
                    if (CGameManager.GetCards("Melee", string.Empty, "Active").Count == 0 || mpCurrentItem != null)
                    {
                        mbRangedAvailable = false;
                        mbHideAvailable = false;
                        GameState = EGameState.GS_EnemyMelee;
                    }
                    break;
                }
                
                case EGameState.GS_LuckyShot:
                {
                    // The chosen ranged weapon goes into the lucky-shot announcement.
                    if (mpCurrentItem != null)
                    {
                        GameState = EGameState.GS_StartLucky;
                    }
                    break;
                }

                case EGameState.GS_TrapTool:
                {
                    if (mpCurrentItem != null)
                    {
                        // The item is copied to a local because effects such as AvoidTrap read
                        // mpCurrentItem, and it is cleared at the end.
                        WeaponInfo pEquipment = mpCurrentItem;
                        ClearActionButtons();

                        mbHideAvailable = false;
                        // Only "Active" effects valid for the shown card's type apply; AvoidTrap
                        // sets up its own roll and callback.
                        foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
                        {
                            int nNumber = 0;
                            if (CGameManager.IsValidEffect(pCardEffect, mpHouseCard.mpStatsCard.Type, string.Empty, string.Empty, "Active") == true)
                            {
                                ApplyEffect(pCardEffect, ref nNumber);
                            }
                        }
                        // The tool spends a use whatever the effects did.
                        UseItem(pEquipment);
                        mpCurrentItem = null;
                    }
                    break;
                }

                case EGameState.GS_MeleeTool:
                {
                    if (mpCurrentItem != null)
                    {
                        WeaponInfo pEquipment = mpCurrentItem;
                        mbRangedAvailable = false;
                        mbHideAvailable = false;

                        // nNumber is a throwaway value for ApplyEffect's ref argument.
                        int nNumber = 0;
                        bool bHasDelt = false;
                        foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
                        {
                            // Every "Active" effect runs; any that returns true marks the card as
                            // dealt with.
                            if (pCardEffect.IAbility == "Active")
                            {
                                if (ApplyEffect(pCardEffect, ref nNumber) == true && bHasDelt == false)
                                {
                                    bHasDelt = true;
                                }
                            }        
                        }
                        // The use is spent and the effect and sound played before deciding, so
                        // they show even when the card survives.
                        UseItem(pEquipment);
                        CGameManager.InstantiateEffect(pEquipment.mpEquipment.EquipmentFX);

                        if (pEquipment.mpEquipment.Sound != string.Empty)
                        {
                            CSoundManager.PlaySFX(pEquipment.mpEquipment.Sound);
                        }
                        // A dealing effect ends this combat card; otherwise the player is back at
                        // the response.
                        if (bHasDelt)
                        {
                            DestroyCombatCard();
                        }
                        else
                        {
                            GameState = EGameState.GS_Responce;
                        }
                        mpCurrentItem = null;
                    }
                    break;
                }

                case EGameState.GS_Item:
                {
                    if (mpCurrentItem != null)
                    {
                        WeaponInfo pEquipment = mpCurrentItem;
                        mbHideAvailable = false;
                        // Reset first so a result left from an earlier item is not read below.
                        meItemUsage = EItemUseage.IU_None;
                        foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
                        {
                            int nNumber = 0;
                            // An effect applies when valid against the card's type with "Back"
                            // ability, or against the card back with "Active" ability, matching
                            // the two sources GS_Item listed.
                            if (CGameManager.IsValidEffect(pCardEffect, mpHouseCard.mpStatsCard.Type, string.Empty, string.Empty, "Back") == true ||
                                CGameManager.IsValidEffect(pCardEffect, mpHouseCard.mpStatsCard.CardBack, string.Empty, string.Empty, "Active") == true)
                            {
                                ApplyEffect(pCardEffect, ref nNumber);
                            }
                        }
                        if (pEquipment.mpEquipment.Sound != string.Empty)
                        {
                            CSoundManager.PlaySFX(pEquipment.mpEquipment.Sound);
                        }
                        // Every outcome spends a use, before the state is set, so that the action
                        // buttons are built from what is left.
                        UseItem(pEquipment);
                        // On success the card is flipped and removed.
                        if (meItemUsage == EItemUseage.IU_Succeed)
                        {
                            // Success plays the item effect, costs a time unit and flips the card
                            // before destroying it.
                            CGameManager.InstantiateEffect(pEquipment.mpEquipment.EquipmentFX);
                            ReduceTime(1);
                            FlipCard();
                            // Skip remove item
                            DestroyCombatCard();
                            break;
                        }
                        else if (meItemUsage == EItemUseage.IU_Used)
                        {
                            // "Used" means the effect ran, as with PeekCards showing cards, but
                            // the card stays.
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemUsed", CLocalisationManager.ETextType.EAllText));
                            GameState = EGameState.GS_PreAction;
                        }
                        else if (meItemUsage == EItemUseage.IU_Failed)
                        {
                            // A failed item costs a time unit and returns to the pre-action.
                            ReduceTime(1);
                            GameState = EGameState.GS_PreAction;
                        }

                        // With no usage result, for example a heal or trap roll already moved the
                        // state, only the selection is cleared.
                        mpCurrentItem = null;
                    }
                    break;
                }

                case EGameState.GS_LoseEquipment:
                {
                    if (mpCurrentItem != null)
                    {
                        WeaponInfo pWeapon = mpCurrentItem;
                        // The chosen item is gone for good; it does not go to
                        // mpDestroyedEquipment.
                        Equipment.Remove(pWeapon);

                        // Chaos Agent Check
                        if (mpCurrentCombat.Identifier == "Agent03")
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemLostChaosAgent", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(pWeapon.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                        }
                        // The item-broken sound plays whichever card caused the loss.
                        CSoundManager.PlaySFX("SFX_Item_Broken");

                        // Check lucky shot
                        if (mbLuckyAvailable == false || CGameManager.GetCards("Ranged", mpCurrentCombat.Type).Count == 0)
                        {
                            // With a lucky shot available and a ranged card for this target the
                            // player may still shoot; otherwise the next round starts.
                            NewCombatRound();
                        }
                        else
                        {
                            GameState = EGameState.GS_ResponceLucky;
                        }
                        mpCurrentItem = null;
                    }
                    break;
                }

                case EGameState.GS_AttachCATS:
                {
                    if (mpCurrentItem != null)
                    {
                        WeaponInfo pWeapon = mpCurrentItem;
                        // The beacon is found again because it may have been spent or removed
                        // since the state began.
                        WeaponInfo pBeacon = Equipment.Find((WeaponInfo e) => { return (e.mpEquipment.Name == "Item_CATS_Name"); });
                        if (pBeacon != null)
                        {
                            // The weapon gains the CATS bonus (+2 aimed, +1 lucky) and one beacon
                            // use is spent.
                            pWeapon.mbCats = true;
                            UseItem(pBeacon);
                        }
                        mpCurrentItem = null;
                        // Resumes the state saved before the detour, GS_SetCard when it came from
                        // the equipment hand-out.
                        GameState = meTargetState;
                    }
                    break;
                }

                case EGameState.GS_SelectEnemy:
                {
                    if (mpCurrentCombat != null)
                    {
                        // Encounter effects run here only for added enemies; the dealt card's
                        // effects already ran in GS_Timer.
                        mpHouseCard.SetCardData(mpCurrentCombat, mbCardIsEscapeable, true);
                        if (mpCurrentCombat.Class == "Enemy" && mpCurrentCombat != mpCurrentCard)
                        {
                            StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                            if (pEnemy.EncounterEffects != null)
                            {
                                foreach (CombatEffect pEffect in pEnemy.EncounterEffects)
                                {
                                    ApplyCombatEffect(pEffect);
                                }
                            }
                        }
                        GameState = EGameState.GS_Responce;
                    }
                    break;
                }

                case EGameState.GS_DumpItem:
                {
                    if (mpCurrentItem != null)
                    {
                        // The chosen dump item is added as is; the equipment screen filled
                        // mpCurrentItem.
                        Equipment.Add(mpCurrentItem);
                        mpCurrentItem = null;
                        GameState = EGameState.GS_EndCard;
                    }
                    break;
                }

                case EGameState.GS_DumpRefil:
                {
                    if (mpCurrentItem != null)
                    {
                        // Refills to full uses; no clip is spent at a dump.
                        mpCurrentItem.mnWeaponUses = mpCurrentItem.mpEquipment.Uses;
                        mpCurrentItem = null;
                        GameState = EGameState.GS_EndCard;
                    }
                    break;
                }

                case EGameState.GS_DumpSpare:
                {
                    if (mpCurrentItem != null)
                    {
                        // Adds a spare clip to the chosen CATS-capable item.
                        mpCurrentItem.mnClips++;
                        mpCurrentItem = null;
                        GameState = EGameState.GS_EndCard;
                    }
                    break;
                }

                case EGameState.GS_ExitRefill:
                {
                    if (mpCurrentItem != null)
                    {
                        mpCurrentItem.mnWeaponUses = mpCurrentItem.mpEquipment.Uses;
                        // The same refill at the building exit costs 2 equipment points, the
                        // amount SetActionButtons checks before offering it.
                        EquipmentPoints -= 2;
                        mpCurrentItem = null;
                        GameState = EGameState.GS_EnterBuilding;
                    }
                    break;
                }

                case EGameState.GS_ExitSpare:
                {
                    if (mpCurrentItem != null)
                    {
                        mpCurrentItem.mnClips++;
                        EquipmentPoints -= 2;
                        mpCurrentItem = null;
                        GameState = EGameState.GS_EnterBuilding;
                    }
                    break;
                }

                case EGameState.GS_RestReload:
                {
                    if (mpCurrentItem != null)
                    {
                        // Reloading spends a clip, refills uses and costs a time unit, which gives
                        // a wandering zombie a chance to appear.
                        mpCurrentItem.mnClips--;
                        mpCurrentItem.mnWeaponUses = mpCurrentItem.mpEquipment.Uses;
                        mpCurrentItem = null;
                        ReduceTime(1);
                        // Wandering checks
                        if (WanderingZombie())
                        {
                            AddWanderingZombie();
                            GameState = EGameState.GS_Responce;
                        }
                        else
                        {
                            GameState = EGameState.GS_EndCard;
                        }
                    }
                    break;
                }

                case EGameState.GS_EnemyMelee:
                {
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f)
                    {
                        // After the enemy's roll has been shown, the melee comparison message and
                        // buttons follow.
                        GameState = EGameState.GS_StartMelee;
                    }
                    break;
                }

                case EGameState.GS_AttackMelee:
                {
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f && mdProcessRoll != null)
                    {
                        // The temporary modifier is spent before the result runs so it does not
                        // carry into the next round.
                        HtHModifier = 0;
                        mdProcessRoll();
                        mdProcessRoll = null;
                    }
                    break;
                }

                case EGameState.GS_StatRolls:
                {
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f)
                    {
                        // Reflection writes the roll into the property named by the stat's "var"
                        // entry, so the setters' clamping and UI updates run as for any other
                        // write.
                        GetType().GetProperty(mpPlayer.mlStats[mnStatVar]["var"]).SetValue(this, mnPlayerVar, null);
                        // Skill is also added to the player's skill list, and its description
                        // replaces the stat text.
                        if (mpPlayer.mlStats[mnStatVar]["var"] == "InitialSkill")
                        {
                            mpPlayer.AddSkill(mpPlayer.meSkill);
                            mpMessageBox.SetText(CLocalisationManager.GetText("CharCreation_" + mpPlayer.meSkill.ToString(), CLocalisationManager.ETextType.EAllText));
                        }
                        // Advancing the index here lets GS_StatStart pick the next stat or finish.
                        mnStatVar++;
                        GameState = EGameState.GS_RollEnd;
                    }
                    break;
                }

                case EGameState.GS_AttackReflex:
                {
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f && mdProcessRoll != null)
                    {
                        mdProcessRoll();
                        mdProcessRoll = null;
                    }
                    break;
                }

                case EGameState.GS_AttackMarksman:
                case EGameState.GS_AttackRoll:
                {
                    // Both states share the timer, run the deferred result once, and clear the
                    // item whether or not a result was pending.
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f)
                    {
                        if (mdProcessRoll != null)
                        {
                            mdProcessRoll();
                            mdProcessRoll = null;
                        }
                        mpCurrentItem = null;
                    }
                    break;
                }

                case EGameState.GS_AttackLucky:
                {
                    mfTimer -= Time.deltaTime;

                    if (mfTimer <= 0.0f)
                    {
                        // LuckyAttack is called from here on every frame while the timer stays at
                        // or below 0, until it moves to another state.
                        LuckyAttack();
                    }
                    break;
                }

                case EGameState.GS_AttackEffect:
                {
                    // Waits for the effect animation to report its end through mbAnimationEnded.
                    if (mbAnimationEnded == true)
                    {
                        mbAnimationEnded = false;
                        if (mdProcessRoll != null)
                        {
                            mdProcessRoll();
                            mdProcessRoll = null;
                        }
                    }
                    break;
                }

                case EGameState.GS_EndCard:
                {
                    // An item chosen at card end applies its "Active" effects; its use is spent
                    // only if one of them took effect.
                    if (mpCurrentItem != null)
                    {
                        WeaponInfo pEquipment = mpCurrentItem;
                        int nNumber = 0;
                        bool bHasDelt = false;
                        foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
                        {
                            if (pCardEffect.IAbility == "Active")
                            {
                                if (ApplyEffect(pCardEffect, ref nNumber) == true && bHasDelt == false)
                                {
                                    bHasDelt = true;
                                }
                            }
                        }
                        if (bHasDelt == true)
                        {
                            UseItem(pEquipment);
                            mpCurrentItem = null;
                        }
                    }
                    break;
                }
            }
        }

        catch ( System.Exception e )
        {
            Debug.Log("Exiting From Catch " + e);
            CGameManager.FinishGame();
        }
    }
    /// <summary>
    /// Restores normal time scale and hides every overlay.
    /// </summary>
    public void ClearGameplay()
    {
        Time.timeScale = 1.0f;
        CUIManager.HideAllOverlays();
    }
    #endregion

    #region CLASS_EXTENSIONS
    /// <summary>
    /// Sets all four action slots to AT_None, hiding the buttons while a roll resolves.
    /// </summary>
    public void ClearActionButtons()
    {
        mpUIScreen.SetActions(EActionType.AT_None, EActionType.AT_None, EActionType.AT_None, EActionType.AT_None, false);
    }
    /// <summary>
    /// Builds the buttons for the current state into a list, pads it to four with AT_None and sends
    /// the first four to the UI. Any entries past the fourth are not shown.
    /// </summary>
    public void SetActionButtons()
    {
        List<EActionType> pActionList = new List<EActionType>();

        // Reads GameState, so callers set the state before calling this.
        switch (GameState)
        {
            case EGameState.GS_Initialise:
            {
                pActionList.Add(EActionType.AT_RollEnd);
                break;
            }

            case EGameState.GS_StatStart:
            {
                pActionList.Add(EActionType.AT_StatRoll);
                break;
            }

            case EGameState.GS_RollEnd:
            {
                pActionList.Add(EActionType.AT_RollEnd);
                break;
            }

            case EGameState.GS_StatEnd:
            {
                pActionList.Add(EActionType.AT_StatEquipment);
                break;
            }

            case EGameState.GS_InitEnd:
            {
                pActionList.Add(EActionType.AT_StatEquipment);
                pActionList.Add(EActionType.AT_InitEnd);
                break;
            }

            // GET OPTIONS
            case EGameState.GS_PreAction:
            {
                // An active secret passage lets the player bypass the card before turning it.
                if (BypassRounds > 0)
                {
                    pActionList.Add(EActionType.AT_Bypass);
                }

                // Items usable on the card's back; the first with a DetectionFX plays it, as a
                // hint before the card is turned.
                List<WeaponInfo> pItemCards = new List<WeaponInfo>();
                pItemCards.AddRange(CGameManager.GetCards("Item", mpCurrentCombat.Type, "Back"));

                // Detection function.
                if (pItemCards.Count > 0)
                {
                    for (int nItems = 0; nItems < pItemCards.Count; nItems++)
                    {
                        if (pItemCards[nItems].mpEquipment.DetectionFX != null)
                        {
                            CGameManager.InstantiateEffect(pItemCards[nItems].mpEquipment.DetectionFX);
                            break;
                        }
                    }
                }

                // Items matched by card back name are added after the detection pass, so they
                // never show a detection effect; duplicates do not matter because only the count
                // is read.
                pItemCards.AddRange(CGameManager.GetCardsFromBack("Item", mpCurrentCombat.CardBack));

                // The same skip filters as GS_Item, so the Item button only shows when the screen
                // would list something.
                if (mpCurrentCard.Identifier == "Darkness01")
                {
                    pItemCards.RemoveAll((WeaponInfo e) => { return e.mpEquipment.CardEffects.Find((CardEffect f) => { return (f.IType == "SkipCard" || f.IType == "SkipNonTrap"); }) != null; });
                }
                else if (mpCurrentCard.Class == "Trap")
                {
                    pItemCards.RemoveAll((WeaponInfo e) => { return e.mpEquipment.CardEffects.Find((CardEffect f) => { return (f.IType == "SkipNonTrap"); }) != null; });
                }

                if (pItemCards.Count > 0)
                {
                    pActionList.Add(EActionType.AT_Item);
                }
                // Climbing lets the player take an elevator card.
                if (mpCurrentCombat.CardBack == "Elevator" && mpPlayer.meSkill == ESkillType.ST_Climbing)
                {
                    pActionList.Add(EActionType.AT_Climb);
                }
                break;
            }

            case EGameState.GS_ResponceLucky:
            {
                // After a lost or drawn melee round the player can go on or take a lucky shot.
                pActionList.Add(EActionType.AT_Continue);
                pActionList.Add(EActionType.AT_Lucky);
                break;
            }

            case EGameState.GS_Responce:
            {
                // An enemy response offers at most four buttons: ranged (while allowed and a
                // ranged card fits), melee always, a melee tool when one fits, and escape or hide
                // by round.
                if (mpCurrentCombat.Class == "Enemy")
                {
                    StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
                    // From round 1 Escape is offered in place of Hide.
                    if (mnRound >= 1)
                    {
                        if (mbRangedAvailable == true && CGameManager.GetCards("Ranged", pEnemy.Type).Count > 0)
                        {
                            pActionList.Add(EActionType.AT_Ranged);
                        }
                        
                        pActionList.Add(EActionType.AT_Melee);
                      
                        if (CGameManager.GetCards("MeleeTool", pEnemy.Type).Count > 0)
                        {
                            pActionList.Add(EActionType.AT_MeleeTool);
                        }
                        // Escape needs an escapable card, plus either an active auto escape or no
                        // escape lock.
                        if (mbAutoEscape == true || mnRoundsEscapeDisabled == 0)
                        {
                            if (mbCardIsEscapeable == true)
                            {
                                pActionList.Add(EActionType.AT_Escape);
                            }
                        }
                    }
                    else
                    {
                        // On round 0, before any exchange, Hide is possible but Escape is not.
                        if (mbRangedAvailable == true && CGameManager.GetCards("Ranged", pEnemy.Type).Count > 0)
                        {
                            pActionList.Add(EActionType.AT_Ranged);
                        }

                        pActionList.Add(EActionType.AT_Melee);

                        // Slime gets no melee tool on round 0; on later rounds the tool shows
                        // whenever one fits.
                        if (mpCurrentCombat.Type != "Slime" && CGameManager.GetCards("MeleeTool", pEnemy.Type).Count > 0)
                        {
                            pActionList.Add(EActionType.AT_MeleeTool);
                        }
                        // Hide needs no secret passage, hiding still available, an enemy without
                        // HideImmunity, and the hiding skill.
                        if (BypassRounds == 0 && mbHideAvailable == true && pEnemy.HideImmunity == false && mpPlayer.meSkill == ESkillType.ST_Hiding)
                        {
                            pActionList.Add(EActionType.AT_Hide);
                        }
                    }
                }

                else if (mpCurrentCombat.Class == "Trap")
                {
                    // Trap buttons depend on the trap type; tools are matched to the trap's own
                    // type.
                    StatsTrap pTrap = (StatsTrap)mpCurrentCombat;
                    switch( mpCurrentCombat.Type )
                    {
                        case "Door" :
                        {
                            // A door can be backed away from, opened with a tool or shot (ranged
                            // cards valid against "Door").
                            pActionList.Add(EActionType.AT_Retrace);

                            if (CGameManager.GetCards("TrapTool", pTrap.Type).Count > 0)
                            {
                                pActionList.Add(EActionType.AT_TrapTool);
                            }
                            if (CGameManager.GetCards("Ranged", "Door").Count > 0)
                            {
                                pActionList.Add(EActionType.AT_Ranged);
                            }
                            break;
                        }
                        case "Chasm" :
                        {
                            // A chasm needs a tool or the climbing skill.
                            if (CGameManager.GetCards("TrapTool", pTrap.Type).Count > 0)
                            {
                                pActionList.Add(EActionType.AT_TrapTool);
                            }
                            if (mpPlayer.meSkill == ESkillType.ST_Climbing)
                            {
                                pActionList.Add(EActionType.AT_Climb);
                            }
                            // With neither, the only way on is to leave the building.
                            if (pActionList.Count == 0)
                            {
                                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ChasmFail", CLocalisationManager.ETextType.EAllText));
                                pActionList.Add(EActionType.AT_ExitBuilding);
                            }
                            break;
                        }
                        default :
                        {
                            // Other traps can always be walked into through Continue, or handled
                            // by a tool.
                            pActionList.Add(EActionType.AT_Continue);
                            if (CGameManager.GetCards("TrapTool", pTrap.Type).Count > 0)
                            {
                                pActionList.Add(EActionType.AT_TrapTool);
                            }
                            break;
                        }
                    }
                }

                else
                {
                    // Other cards are matched by identifier; clear, empty and secret cards only
                    // continue.
                    switch ( mpCurrentCombat.Identifier )
                    {
                        case "Clear01" :
                        case "Clear02" :
                        case "Empty01" :
                        case "Empty02" :
                        case "Empty03" :
                        case "Secret01" :
                        {
                            pActionList.Add(EActionType.AT_Continue);
                            break;
                        }

                        case "FirstAid01" :
                        {
                            pActionList.Add(EActionType.AT_Continue);
                            break;
                        }

                        case "Dump01" :
                        case "Dump02" :
                        case "Dump03" :
                        {
                            // A dump offers an item only while the player holds fewer than 13
                            // items.
                            if (Equipment.Count < 13)
                            {
                                // Same identifier-to-code mapping as GS_DumpItem; "G" is only
                                // offered when the player holds no "G" item, leaving the code
                                // empty otherwise.
                                string sCode = string.Empty;
                                if (mpCurrentCombat.Identifier == "Dump01")
                                {
                                    sCode = "D";
                                }
                                if (mpCurrentCombat.Identifier == "Dump02")
                                {
                                    sCode = "C";
                                }
                                if (mpCurrentCombat.Identifier == "Dump03")
                                {
                                    if (Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Code == "G"; }) == null)
                                    {
                                        sCode = "G";
                                    }
                                }

                                // Names of held items, so a catalogue item already owned is not
                                // offered again.
                                Dictionary<string, bool> pNames = new Dictionary<string, bool>();
                                for (int nEquipment = 0; nEquipment < Equipment.Count; nEquipment++)
                                {
                                    pNames[Equipment[nEquipment].mpEquipment.Name] = true;
                                }
                                List<StatsEquipmentBase> pEquipment = new List<StatsEquipmentBase>();

                                // Offered catalogue items are those not already held by name,
                                // whose code matches, and which are not marked New unless
                                // mpPlayer.mbNewEquipmentCards is set.
                                foreach (StatsEquipmentBase pItem in CStatsManager.GetEquipment)
                                {
                                    // Only one of each weapon type
                                    if (pNames.ContainsKey(pItem.Name) && pNames[pItem.Name]) continue;
                                    // Only new cards are choosen is the settings have been restored
                                    if (pItem.Code != sCode || (mpPlayer.mbNewEquipmentCards == false && pItem.New)) continue;
                                    // Add all the cards to the list that matches the required code
                                    pEquipment.Add(pItem);
                                }
                                // The Dump Item button needs at least one matching catalogue item.
                                if (pEquipment.Count > 0)
                                {
                                    pActionList.Add(EActionType.AT_DumpItem);
                                }
                            }

                            // Clip and refill offers have no limit on item count.
                            List<WeaponInfo> pClips = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; });
                            if (pClips.Count > 0)
                            {
                                pActionList.Add(EActionType.AT_DumpClip);
                            }

                            // A refill needs an item kept when empty that is below full uses.
                            List<WeaponInfo> pWeapon = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.Discard == false && e.mnWeaponUses != e.mpEquipment.Uses; });
                            if (pWeapon.Count > 0)
                            {
                                pActionList.Add(EActionType.AT_DumpRefil);
                            }
                            else if (pActionList.Count == 0)
                            {
                                // Continue is added only when the dump offers nothing else.
                                pActionList.Add(EActionType.AT_Continue);
                            }
                            break;
                        }
                    }
                }
                break;
            }

            case EGameState.GS_StartReflex:
            {
                pActionList.Add(EActionType.AT_StartReflex);
                break;
            }

            case EGameState.GS_StartMarksman:
            {
                pActionList.Add(EActionType.AT_StartMarksman);
                break;
            }

            case EGameState.GS_AutoMarksman:
            {
                pActionList.Add(EActionType.AT_AutoMarksman);
                break;
            }

            case EGameState.GS_StartMelee:
            {
                pActionList.Add(EActionType.AT_StartMelee);
                break;
            }

            case EGameState.GS_AutoMelee:
            {
                pActionList.Add(EActionType.AT_AutoMelee);
                break;
            }


            case EGameState.GS_StartLucky:
            {
                pActionList.Add(EActionType.AT_StartLucky);
                break;
            }

            case EGameState.GS_EndCard:
            {
                // Without a laser lance, the exit replaces End Turn once ExitRounds is below zero.
                WeaponInfo pLaserLance = Equipment.Find((WeaponInfo e) => { return e.mpEquipment.Name == "Item_LaserLance_Name"; });
                if (pLaserLance == null)
                {
                    if (ExitRounds < 0)
                    {
                        pActionList.Add(EActionType.AT_ExitBuilding);
                    }
                    else
                    {
                        pActionList.Add(EActionType.AT_EndTurn);
                    }
                }
                else
                {
                    // With a lance, End Turn stays; the exit is added only when the lance has no
                    // uses or clips left and ExitRounds is below zero.
                    pActionList.Add(EActionType.AT_EndTurn);
                    if (pLaserLance.mnWeaponUses == 0 && pLaserLance.mnClips == 0 && ExitRounds < 0)
                    {
                        pActionList.Add(EActionType.AT_ExitBuilding);
                    }
                }

                // "Clear" items usable at card end; healing ones are dropped while wounds are
                // full.
                List<WeaponInfo>  pCards = CGameManager.GetCards("Clear");
                if (Wounds == WoundsMax)
                {
                    pCards = CGameManager.RemoveCardsWithEffect(pCards, "Heal");
                }
                if (pCards.Count > 0)
                {
                    pActionList.Add(EActionType.AT_ClearItem);
                }

                // Reload shows when an item has a spare clip and is below full uses, matching the
                // GS_RestReload list.
                List<WeaponInfo> pResets = Equipment.FindAll((WeaponInfo e) => { return (e.mnClips > 0 && e.mnWeaponUses != e.mpEquipment.Uses); });
                if (pResets.Count > 0)
                {
                    pActionList.Add(EActionType.AT_ReloadWeapon);
                }
                // Wait is always last, so it is the entry dropped when five buttons are built.
                pActionList.Add(EActionType.AT_Wait);
                break;
            }

            case EGameState.GS_TutorialConfirm:
            {
                pActionList.Add(EActionType.AT_TutorialConfirm);
                break;
            }
            case EGameState.GS_SelectEnemy:
            {
                pActionList.Add(EActionType.AT_SelectEnemy);
                break;
            }

            case EGameState.GS_ExitBuilding:
            {
                pActionList.Add(EActionType.AT_GameEquipment);
                // Exit and entry buttons follow the same rule: 2 points beyond the equipment
                // screen's current cost unlock the clip and refill purchases. Example: 5 points
                // with a cost of 2 leaves 3, so both may show.
                CEquipmentScreen pEquipScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                if (EquipmentPoints - pEquipScreen.CurrentCost >= 2)
                {
                    List<WeaponInfo> pClips = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; });
                    if (pClips.Count > 0)
                    {
                        pActionList.Add(EActionType.AT_ExitClip);
                    }

                    List<WeaponInfo> pWeapon = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.Discard == false && e.mnWeaponUses != e.mpEquipment.Uses; });
                    if (pWeapon.Count > 0)
                    {
                        pActionList.Add(EActionType.AT_ExitRefill);
                    }
                    else
                    {
                        pActionList.Add(EActionType.AT_InitEnd);
                    }
                }
                else 
                {
                    pActionList.Add(EActionType.AT_InitEnd);
                }
                break;
            }

            case EGameState.GS_EnterBuilding:
            {
                pActionList.Add(EActionType.AT_GameEquipment);
                CEquipmentScreen pEquipScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                // Same rule as the exit building buttons.
                if (EquipmentPoints - pEquipScreen.CurrentCost >= 2)
                {
                    List<WeaponInfo> pClips = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.CATS == true; });
                    if (pClips.Count > 0)
                    {
                        pActionList.Add(EActionType.AT_ExitClip);
                    }

                    List<WeaponInfo> pWeapon = Equipment.FindAll((WeaponInfo e) => { return e.mpEquipment.Discard == false && e.mnWeaponUses != e.mpEquipment.Uses; });
                    if (pWeapon.Count > 0)
                    {
                        pActionList.Add(EActionType.AT_ExitRefill);
                    }
                    else
                    {
                        pActionList.Add(EActionType.AT_InitEnd);
                    }
                }
                else 
                {
                    pActionList.Add(EActionType.AT_InitEnd);
                }
                break;
            }
        }

        // Force equals 4
        while (pActionList.Count < 4)
        {
            // Short lists are padded so the four-slot UI call below always has four entries.
            pActionList.Add(EActionType.AT_None);
        }
        // The tutorial flag goes with every update so the UI can treat buttons differently during
        // the escort tutorial.
        mpUIScreen.SetActions(pActionList[0], pActionList[1], pActionList[2], pActionList[3], mbTutorialActive);
    }
    // NEW ROUNDS
    private void NewCombatRound()
    {
        // Starts the next combat round. It first counts down a delayed death, then the Darkness
        // may spread venom, a time unit passes, round values reset, any escape lock counts down,
        // and the response is shown. Nothing happens once the game object is gone.
        if (CGameManager.mpGame != null)
        {
            // Reduce Death Timer
            if (mnDeathDelayed > 0)
            {
                // When the count reaches 0 the card dies and the round ends here, so no time is
                // spent.
                mnDeathDelayed--;
                if (mnDeathDelayed == 0)
                {
                    DestroyCombatCard();
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_PoisonComplete", CLocalisationManager.ETextType.EAllText));
                    return;
                }
            }

            // Darkness spreads venom
            if(mpCurrentCombat.Type == "Darkness" && Poison > 0 && CGameManager.DiceRoll(1, 1, 6, 0, false) >= 4)
            {
                // Against the Darkness an already poisoned player gains another point of venom
                // when the CGameManager.DiceRoll result is 4 or more.
                Poison++;
                CGameManager.InstantiateEffect("FX_Venom");
            }
            
            // Every new round costs one time unit.
            ReduceTime(1);
            // Continue to next round
            mnRound++;
            // The lucky bonus and auto escape last one round only.
            mnLuckyModifier = 0;
            mbAutoEscape = false;

            // Escape lock counts down per round and never goes below 0.
            if (mnRoundsEscapeDisabled > 0)
            {
                mnRoundsEscapeDisabled--;
            }

            GameState = EGameState.GS_Responce;
        }
    }
    /// <summary>
    /// Rolls the player's melee attempt and stores the matching outcome for the GS_AttackMelee
    /// timer.
    /// </summary>
    private void MeleeAttack()
    {        
        // Result is the CGameManager.DiceRoll value plus player total minus enemy total. Example:
        // roll 7, player 10, enemy 14 gives 3, a win; roll 4 gives 0, a draw.
        int nResult = CGameManager.DiceRoll(1, 2, 6, 0, true) + mnPlayerVar - mnEnemyVar;

        if (nResult > 0)
        {
            mdProcessRoll = new ProcessRoll( MeleeWin );
        }
        else if (nResult < 0)
        {
            mdProcessRoll = new ProcessRoll( MeleeLose );
        }
        else
        {
            mdProcessRoll = new ProcessRoll( MeleeDraw );
        }
    }
    /// <summary>
    /// Spends a use of the chosen weapon and tests the shot; a thrown knife leaves Equipment until
    /// DestroyCombatCard returns it.
    /// </summary>
    private bool RangedAttack(bool rollDice = false)
    {
        // The use is spent even on a miss.
        UseItem(mpCurrentItem);

        // Hack to clear knifes from back of card
        StatsWeapon pWeapon = (StatsWeapon)mpCurrentItem.mpEquipment;
        // A thrown knife is parked in mpKnifeThrown so it can come back after the fight or be lost
        // on escape.
        if (pWeapon.Name == "Item_Knife_Name")
        {
            mpKnifeThrown = mpCurrentItem;
            Equipment.Remove(mpCurrentItem);
        }

        // CATS adds 2 to the marksman side of the shoot test.
        int nCatsBonus = (mpCurrentItem.mbCats == true ? 2 : 0);
        Debug.Log("Target: " + CGameManager.GetHitValueFromType(mpCurrentCombat.Type, pWeapon));
        Debug.Log("Marksman: " + mpPlayer.mnMarksman);
        Debug.Log("Monster Modifier: " + mnMarksCombat);
        Debug.Log("Cats Modifier: " + nCatsBonus);
        // Returns ShootTest's verdict; rollDice is true from GS_AttackMarksman and false from the
        // lucky shot's second try.
        if (CGameManager.ShootTest(mpPlayer.mnMarksman + mnMarksCombat + nCatsBonus, CGameManager.GetHitValueFromType(mpCurrentCombat.Type, pWeapon), rollDice) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resolves a lucky shot from the total in mnPlayerVar: 1 or less hurts the player, 2 loses the
    /// weapon, 3 deals 1 wound, 4 spends a use, 5 gives a second ranged shot, and 6 or more kills
    /// the enemy.
    /// </summary>
    private void LuckyAttack()
    {
        // Delt Damage
        StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
        // The total is cleared at once, so it is read only one time.
        int nRoll = mnPlayerVar;
        mnPlayerVar = 0;

        if (nRoll <= 1)
        {
            // A backfire wounds the player by a CGameManager.DiceRoll value; message key
            // "LuckyShot_Roll1".
            int nDamage = CGameManager.DiceRoll(1, 1, 6, 0);
            CGameManager.InstantiateEffect("FX_Bullet_Self");

            // A fatal backfire returns at once, leaving the state to the death handling.
            if (DeltDamage(nDamage, pEnemy.Class, pEnemy.Type, "1") == true)
            {         
                return;
            }

            UseItem(mpCurrentItem);
            mpCurrentItem = null;
            NewCombatRound();
        }
        else if (nRoll >= 6)
        {
            // Totals over 6, possible with modifiers, count as a sure kill.
            UseItem(mpCurrentItem);
            mpMessageBox.SetText(CLocalisationManager.GetText("LuckyShot_Roll5", CLocalisationManager.ETextType.EAllText));
            CGameManager.InstantiateEffect(mpCurrentItem.mpEquipment.EquipmentFX);
            LuckyWin();
        }
        else
        {
            switch (nRoll)
            {
                // The weapon is removed outright, without a use being counted.
                case 2:
                {
                    mpMessageBox.SetText(CLocalisationManager.GetText("LuckyShot_Roll2", CLocalisationManager.ETextType.EAllText));
                    // Removed from Equipment directly, so it is not added to mpDestroyedEquipment.
                    Equipment.Remove(mpCurrentItem);
                    mpCurrentItem = null;
                    NewCombatRound();
                    break;
                }

                case 3:
                {
                    // One wound, with message key "LuckyShot_Roll3", plus "Armour" when armour
                    // absorbed part of it.
                    if (DeltDamage(1, pEnemy.Class, pEnemy.Type, "3") == true)
                    {
                        return;
                    }
                    mpCurrentItem = null;
                    NewCombatRound();
                    break;
                }

                case 4:
                {
                    // A use is spent and the effect plays, but the enemy survives.
                    mpMessageBox.SetText(CLocalisationManager.GetText("LuckyShot_Roll4", CLocalisationManager.ETextType.EAllText));
                    UseItem(mpCurrentItem);
                    CGameManager.InstantiateEffect(mpCurrentItem.mpEquipment.EquipmentFX);
                    mpCurrentItem = null;
                    NewCombatRound();
                    break;
                }

                case 5:
                {
                    ClearActionButtons();
                    // A second shot without dice; RangedAttack spends another use.
                    if (RangedAttack() == true)
                    {
                        CGameManager.InstantiateEffect(mpCurrentItem.mpEquipment.EquipmentFX);
                        mpMessageBox.SetText(CLocalisationManager.GetText("LuckyShot_Roll5", CLocalisationManager.ETextType.EAllText));
                        LuckyWin();            
                    }
                    else
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("LuckyShot_Roll4", CLocalisationManager.ETextType.EAllText));
                        NewCombatRound();
                    }
                    break;
                }
            }
        }
    }
    // SPECIAL ACTIONS
    public bool DeltDamage(int damage, string cardClass = "", string cardType = "", string extraWoundsString = null)
    {
        // Takes damage through the player's usable armour first, then applies what is left as
        // wounds. It returns true only when the wounds reach 0; messages are picked from
        // extraWoundsString and the current state.
        bool bHasDelt = false;
        // Cleared first so a call that deals nothing reports 0 wounds.
        mnNoWounds = 0;
        // Apply damage reducing effects or immunity effects (vaccine)
        for (int nEquipment = 0; nEquipment < Equipment.Count; nEquipment++)
        {
            WeaponInfo pEquipment = Equipment[nEquipment];
            // Disabled or spent items are skipped.
            if (CanUseItem(pEquipment) == false)
            {
                continue;
            }

            bool bHasEffectDelt = false;
            // Once armour has absorbed everything, later items are not checked and not used.
            if (damage == 0)
            {
                break;
            }

            foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
            {
                // Only passive "Damage" effects valid against the attacker's type apply.
                if (CGameManager.IsValidEffect(pCardEffect, cardType, "Damage", string.Empty, "Passive"))
                {
                    if (ApplyEffect(pCardEffect, ref damage) == true)
                    {
                        if (bHasEffectDelt == false)
                        {
                            bHasEffectDelt = true;
                            bHasDelt = true;
                        }
                    }
                }
            }
            // An item whose effect applied spends one use; if that removes it, the index steps
            // back so the next item is not skipped.
            if (bHasEffectDelt == true)
            {
                if (UseItem(pEquipment) == true)
                {
                    nEquipment--;
                }
            }
        }

        // Set to wounds
        if (damage > 0)
        {
            // The achievement tally gets the damage after armour.
            StatsTakeDamage("Wounds", damage);

            // A zombie hit that lands infects an unpoisoned player with 1 venom unless a helmet is
            // held.
            if (cardClass != null && cardClass == "Enemy" && cardType == "Zombie")
            {
                if (Poison == 0)
                {
                    if (Equipment.Find((WeaponInfo e) => { return (e.mpEquipment.Name == "Item_Helmet_Name"); }) == null)
                    {
                        DeltPoison(1);
                    }
                }
            }

            // Kept for "%wounds" in the trap and agent messages.
            mnNoWounds = damage;
            // The Wounds setter clamps and calls ExitGame at 0.
            Wounds -= damage;
            
            // Check for death
            if (Wounds == 0)
            {
                // Death stops here, before the wound sound and messages.
                return true;
            }
            
            CSoundManager.PlaySFX("SFX_Wounds");
        }

        // Message keys are built, not looked up. Example: a lucky roll of 3 with armour used gives
        // "LuckyShot_Roll3Armour".
        string sMessage = string.Empty;
        // LUCKY
        if (GameState == EGameState.GS_AttackLucky)
        {
            // The lucky-shot text takes the wound count after armour in "%wounds".
            if (bHasDelt == true)
            {
                sMessage = "LuckyShot_Roll" + extraWoundsString + "Armour";
            }
            else
            {
                sMessage = "LuckyShot_Roll" + extraWoundsString;
            }
            mpMessageBox.SetText(CLocalisationManager.GetText(sMessage, CLocalisationManager.ETextType.EAllText).Replace("%wounds", damage.ToString()));
        }

        // ESCAPE, MELEE LOSE AND SHOOT MISS 

        if (GameState != EGameState.GS_AttackLucky && extraWoundsString != null)
        {
            // In other states, extra-wound messages use "ExtraWound_Roll" and the string; "2"
            // never gets the "Armour" suffix.
            if (extraWoundsString == "2")
            {
                sMessage = "ExtraWound_Roll" + extraWoundsString;
            }
            else if (bHasDelt == true)
            {
                sMessage = "ExtraWound_Roll" + extraWoundsString + "Armour";
            }
            else
            {
                sMessage = "ExtraWound_Roll" + extraWoundsString;
            }
            mpMessageBox.SetText(CLocalisationManager.GetText(sMessage, CLocalisationManager.ETextType.EAllText));
        }
        return false;
    }
    /// <summary>
    /// Same armour pass as DeltDamage for passive "Radiation" effects, with an item-used message
    /// for each protecting item; what is left raises Radiation.
    /// </summary>
    private void DeltRadiation(int rad)
    {
        for (int nEquipment = 0; nEquipment < Equipment.Count; nEquipment++)
        {
            WeaponInfo pEquipment = Equipment[nEquipment];
            if (CanUseItem(pEquipment) == false)
            {
                continue;
            }

            bool bHasDelt = false;
            foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
            {
                // Radiation effects are not filtered by card type; only the category and ability
                // are checked.
                if (CGameManager.IsValidEffect(pCardEffect, string.Empty, "Radiation", string.Empty, "Passive"))
                {
                    if (ApplyEffect(pCardEffect, ref rad) == true)
                    {
                        if (bHasDelt == false)
                        {
                            bHasDelt = true;
                        }
                    }
                }
            }
            if (bHasDelt == true)
            {
                // Each item that helped shows the item-used message and equipment effect before
                // spending a use.
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemUsed", CLocalisationManager.ETextType.EAllText));
                CGameManager.InstantiateEffect("FX_Equipment");
                if (UseItem(pEquipment) == true)
                {
                    nEquipment--;
                }
            }
        }

        // Left-over radiation is logged, shown and added; the Radiation setter ends the game at
        // Endurance.
        if (rad > 0)
        {
            // Radiation canister message
            if (mpCurrentCombat.Name == "Trap_RadCannister_Name")
            {
                // The canister trap announces the exact dose, for example "3 units".
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_RadCanister", CLocalisationManager.ETextType.EAllText).Replace("%rads", rad.ToString() + " units"));
            }

            StatsTakeDamage("Radiation", rad);
            CGameManager.InstantiateEffect("FX_Radiation");
            // Added after the announcement and effect, so the bar change follows them.
            Radiation += rad;
        }
    }
    /// <summary>
    /// Same armour pass for venom, with "Poison" effects valid against the current combat type and
    /// only "Passive" ones applied; what is left raises Poison.
    /// </summary>
    private void DeltPoison(int poison)
    {
        for (int nEquipment = 0; nEquipment < Equipment.Count; nEquipment++)
        {
            WeaponInfo pEquipment = Equipment[nEquipment];
            if (CanUseItem(pEquipment) == false)
            {
                continue;
            }

            bool bHasDelt = false;
            foreach (CardEffect pCardEffect in pEquipment.mpEquipment.CardEffects)
            {
                // Validity uses the current combat card's type, so protection can depend on who is
                // attacking.
                if (CGameManager.IsValidEffect(pCardEffect, mpCurrentCombat.Type, "Poison", string.Empty, string.Empty))
                {
                    if (pCardEffect.IAbility == "Passive")
                    {
                        if (ApplyEffect(pCardEffect, ref poison) == true)
                        {
                            if (bHasDelt == false)
                            {
                                bHasDelt = true;
                            }
                        }
                    }
                }
            }
            if (bHasDelt == true)
            {
                if (UseItem(pEquipment) == true)
                {
                    nEquipment--;
                }
            }
        }

        // Left-over venom is logged, shown and added; the Poison setter ends the game at
        // Endurance.
        if (poison > 0)
        {
            StatsTakeDamage("Venom", poison);
            CGameManager.InstantiateEffect("FX_Venom");
            Poison += poison;
        }
    }
    /// <summary>
    /// Applies one equipment effect. Some effects change effectValue, the damage, dose or count
    /// passed by ref; others change game state. It returns true when the effect counts as having
    /// dealt with the situation for the caller: armour absorbing, a kill, a skip, a reshuffle.
    /// </summary>
    private bool ApplyEffect(CardEffect effect, ref int effectValue)
    {
        // Internal effects
        switch( effect.IType )
        {
            // Clamp effects cap the value at IValue and floor it at 0. Example: 5 damage against a
            // clamp of 2 leaves 2.
            case "DamageClamp" :
            case "RadiationClamp" :
            case "PoisonClamp" :
            {
                // Each effect first checks its own chance; a failed check returns false and leaves
                // the value unchanged.
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                int nMax = CGameManager.GetValue(effect.IValue);
                if (effectValue < 0)
                {
                    effectValue = 0;
                }
                if (effectValue > nMax)
                {
                    effectValue = nMax;
                }
                return true;
            }

            case "DamageReduction" :
            case "RadiationReduction":
            case "PoisonReduction":
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                // IFlux "-" makes the reduction subtract. Example: 3 damage with value 2 and flux
                // "-" leaves 1; the result never goes below 0.
                int nMultiplier =(effect.IFlux == "-" ? -1 : 1);
                int nReduction = CGameManager.GetValue(effect.IValue) * nMultiplier;
                effectValue += nReduction;
                if (effectValue < 0)
                {
                    effectValue = 0;
                }
                return true;
            }

            // Zeroes the value; the method then reaches the final return false, so callers do not
            // count the item as used.
            case "InfectionProtection" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                effectValue = 0;
                break;
            }

            // The item hurts the player by its own value, through DeltDamage with no attacker
            // type.
            case "DamageSelf" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                effectValue = CGameManager.GetValue(effect.IValue);
                DeltDamage(effectValue, "None", "Other", null);
                break;
            }

            // A failed chance marks the item as failed. On a type match the enemy is bypassed for
            // score and the usage marked a success; GS_Item then destroys the card.
            case "DestroyEnemy" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {           
                    meItemUsage = EItemUseage.IU_Failed;
                    return false;
                }

                foreach (string sType in effect.IEnemies)
                {
                    // IEnemies lists the enemy types the item can remove; no match returns false
                    // and leaves meItemUsage unchanged.
                    if (sType == mpHouseCard.mpStatsCard.Type)
                    {
                        meItemUsage = EItemUseage.IU_Succeed;
                        StatsEnemy pEnemyStats = (StatsEnemy)mpCurrentCombat;
                        DeltaScore(pEnemyStats.BypassScore);
                        return true;
                    }
                }
                break; 
            }

            case "AvoidTrap" :
            {
                // mpCurrentItem is cleared by Update before the deferred result runs, so the item
                // is kept in mpTrapItem.
                mpTrapItem = mpCurrentItem;
                bool bHasRoll = false;
                meItemUsage = EItemUseage.IU_None;
                // chance based on roll
                if (effect.IChance != null && effect.IChance != string.Empty)
                {                   
                    // Dice are only reset once combat rounds have been played, so the turned
                    // card's first roll starts clean.
                    if (mnRound > 0)
                    {
                        ResetAllDice();
                    }
                    bHasRoll = true;
                    // With a chance set, the result is rolled now and meGameState is set straight
                    // to GS_AttackRoll, so Update runs TrapFail or TrapSuccess after the timer
                    // without running the setter's entry work.
                    if (CGameManager.TestChance(effect.IChance, true) == false)
                    {
                        if(bHasRoll)
                        {
                            mdProcessRoll = new ProcessRoll( TrapFail );
                            meGameState = EGameState.GS_AttackRoll;
                        }
                        else
                        {
                            TrapFail();
                        }
                        return false;
                    }
                }
                // Apply to catch all traps
                foreach(ImpactTime pImpact in effect.ITraps)
                {
                    // Time taken depends on the trap type, from the effect's ITraps list.
                    if (pImpact.Type == mpHouseCard.mpStatsCard.Type)
                    {
                        ReduceTime( pImpact.TimeTaken );
                    }
                }
                if(bHasRoll)
                {
                    mdProcessRoll = new ProcessRoll( TrapSuccess );
                    meGameState = EGameState.GS_AttackRoll;
                }
                else
                {
                    TrapSuccess();
                }
                // Returns false on every path because TrapSuccess or TrapFail finishes the card
                // itself.
                return false;
            }

            case "DestroyDelayed" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }

                // The count is read by NewCombatRound; the card dies when it reaches 0.
                mnDeathDelayed = CGameManager.GetValue(effect.IValue);
                break;
            }

            case "DestroyPlayer" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }

                // Blowing up with the Darkness passes "EndGame_Draw" to ExitGame and grants its
                // bypass score; anywhere else it passes "EndGame_Implosion".
                if (mpCurrentCombat.Name == "Enemy_Darkness_Name")
                {
                    if (mpCurrentCombat.Class == "Enemy")
                    {
                        StatsEnemy pEnemyStats = (StatsEnemy)mpCurrentCombat;
                        DeltaScore(pEnemyStats.BypassScore);
                    }
                    CGameManager.ExitGame("EndGame_Draw");
                }
                else
                {
                    CGameManager.ExitGame("EndGame_Implosion");
                }
                break;
            }
                
            case "Heal" :
            {
                // Healing always costs a time unit, even when interrupted.
                ReduceTime(1);
                // Here a passed chance means a wandering zombie interrupts: it joins the fight,
                // ranged is enabled again and the heal is lost.
                if (CGameManager.TestChance(effect.IChance) == true)
                {
                    AddWanderingZombie();
                    mbRangedAvailable = true;
                    mpMessageBox.SetText(CLocalisationManager.GetText("Enemy_WanderingZombie_FailedAction", CLocalisationManager.ETextType.EAllText));
                    GameState = EGameState.GS_Responce;
                    mpCurrentItem = null;
                }
                else
                {
                    // Otherwise the heal amount is rolled now and HealPlayer applies it after the
                    // GS_AttackRoll timer.
                    mdProcessRoll = new ProcessRoll(HealPlayer);
                    GameState = EGameState.GS_AttackRoll;
                    // Rolled after the state change, which resets the dice; see HealPlayer.
                    mnPlayerVar = CGameManager.DiceRoll(1, 1, 6, 0, true);
                }
                break;
            }

            // Raises HtHModifier, which lasts until the GS_AttackMelee timer sets it back to 0.
            case "StatIncreaseTemp" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }

                HtHModifier += CGameManager.GetValue(effect.IValue);
                break;
            }

            // Escape becomes certain, and available, until the next round.
            case "AutoEscape" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }

                mbAutoEscape = true;
                break;
            }
            
            // A failed chance marks the item failed; success lists the next IValue house cards on
            // the card screen and returns to GS_PreAction.
            case "PeekCards" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    meItemUsage = EItemUseage.IU_Failed;
                    return false;
                }

                // Set Text
                meItemUsage = EItemUseage.IU_Used;
                // Marked "Used" rather than succeeded, so GS_Item shows the item-used text and the
                // card stays.
                CCardSelectScreen pScreen = CUIManager.GetScreen("CardSelect").GetComponent<CCardSelectScreen>();
                pScreen.CardSelect(CGameManager.GetHouseCards(CGameManager.GetValue(effect.IValue)));
                pScreen.SetOptions(false, false, false, EGameState.GS_PreAction);
                pScreen.SetText(CLocalisationManager.GetText("EquipmentSelect_CameraHouseCardTitle", CLocalisationManager.ETextType.EAllText), CLocalisationManager.GetText("EquipmentSelect_CameraHouseCardText", CLocalisationManager.ETextType.EAllText));
                CUIManager.SetActiveScreen("CardSelect", 0.5f, 0.5f, false, true);
                break;
            }

            // Skips IValue cards counting the current one: the current card is destroyed by the
            // caller, and up to IValue - 1 following cards go to the discard pile. Skipping stops
            // before the Darkness, before a trap for "SkipNonTrap", or when no card is left.
            case "SkipCard" :
            case "SkipNonTrap" :
            {
                Debug.Log(effect.IType);

                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    meItemUsage = EItemUseage.IU_Failed;
                    return false;
                }

                // A skip cancels any secret passage.
                BypassRounds = 0;
                string sMessage = string.Empty;
                int nTimesSkip = CGameManager.GetValue(effect.IValue);
                // The skip also counts down an exit countdown. Example: 3 cards with ExitRounds 1
                // shortens to 2 and sets ExitRounds to 0; with ExitRounds 5 it leaves 3; with
                // ExitRounds 0 it becomes -2.
                if (ExitRounds > 0 && nTimesSkip > ExitRounds + 1)
                {
                    nTimesSkip = ExitRounds + 1;
                    ExitRounds = 0;
                }
                else
                {
                    ExitRounds -= (nTimesSkip - 1);
                }

                // nSkipCount is fixed before the loop, so changing nTimesSkip inside only changes
                // the count reported.
                for (int nSkip = 0, nSkipCount = nTimesSkip - 1; nSkip < nSkipCount; nSkip++)
                {
                    StatsCardBase pCheckCard = null;
                    // The card after the current one is at index 1.
                    if (mlCurrentDeck.Count > 1)
                    {
                        pCheckCard = mlCurrentDeck[1];
                    }
                    else if (mpPlayer.mbSecondDeck == false)
                    {
                        // On deck one with a single card left, the next card comes from the front
                        // of mlOtherDeck.
                        pCheckCard = mlOtherDeck[0];
                    }
                    // Logs which card is checked, or "none".
                    Debug.Log("Check " + (pCheckCard != null ? pCheckCard.Identifier : "none"));

                    // A stopping card is not skipped; the reported count becomes the cards
                    // actually passed including the current one. Example: a trap right after the
                    // current card with "SkipNonTrap" reports 1.
                    if (pCheckCard == null || pCheckCard.Identifier == "Darkness01" || effect.IType == "SkipNonTrap" && pCheckCard.Class == "Trap")
                    {
                        nTimesSkip = nSkip + 1;
                        break;
                    }
                    else
                    {
                        // The skipped card goes to the current discard pile, even when it came
                        // from mlOtherDeck.
                        mlCurrentDiscard.Add(pCheckCard);
                        (mlCurrentDeck.Count > 1 ? mlCurrentDeck : mlOtherDeck).Remove(pCheckCard);
                        // Deck switch check after each removal.
                        if (mpPlayer.mbSecondDeck == false && mlCurrentDeck.Count == 0)
                        {
                            StartSecondDeck();
                        }
                    }
                }

                // The message names the item and the count of cards skipped.
                sMessage = CLocalisationManager.GetText("Announcement_CardsSkipped", CLocalisationManager.ETextType.EAllText);
                sMessage = sMessage.Replace("%item", CLocalisationManager.GetText(mpCurrentItem.mpEquipment.Name, CLocalisationManager.ETextType.EAllText));
                sMessage = sMessage.Replace("%numberCards", nTimesSkip.ToString());

                mpMessageBox.SetText(sMessage);
                mpHouseCard.mpHighlight.SetActive(false);
                // Success sends GS_Item to FlipCard and DestroyCombatCard.
                meItemUsage = EItemUseage.IU_Succeed;
                return true;
            }

            case "ShuffleIntoOtherDeck" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                // The current card goes into the other deck at a random place between 0 and its
                // count minus 1, as passed to NGUITools.RandomRange.
                int nIndex = NGUITools.RandomRange(0, mlOtherDeck.Count - 1);
                // Inserted before it is removed from the current deck, so the card is in one list
                // or the other at every step.
                mlOtherDeck.Insert(nIndex, mlCurrentDeck[0]);
                // The card leaves the current deck unbeaten, so the next card is dealt at once.
                mlCurrentDeck.RemoveAt(0);
                // Removing the front card may empty deck one.
                if (mpPlayer.mbSecondDeck == false && mlCurrentDeck.Count == 0)
                {
                    StartSecondDeck();
                }
                // Deals the new front card; the message is set afterwards so it replaces the deal
                // announcement.
                GameState = EGameState.GS_SetCard;
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemUsedNamed", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(mpCurrentItem.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                return true;
            }

            case "ShuffleDiscardIntoCurrent" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                // Puts IValue random discards back into the deck behind the current card.
                RetraceSteps(CGameManager.GetValue(effect.IValue));
                break;
            }

            case "ApplyCATS" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                // Same result as attaching a CATS beacon, without spending a beacon.
                mpCurrentItem.mbCats = true;
                break;
            }

            // Adds IValue random wandering zombies to the fight. A "NoWandering" passive item
            // stops it and returns true; a non-enemy dealt card is cleared from combat first.
            case "AdditionalZombie" :
            {
                if (CGameManager.TestChance(effect.IChance) == false)
                {
                    return false;
                }
                int nZombies = CGameManager.GetValue(effect.IValue);
                // A passive item with "NoWandering" blocks the zombies and names itself in the
                // message.
                List<WeaponInfo> pPassives = CGameManager.GetCards("Passive");
                foreach (WeaponInfo pPassive in pPassives)
                {
                    foreach (CardEffect pCardEffect in pPassive.mpEquipment.CardEffects)
                    {
                        if (pCardEffect.IType == "NoWandering")
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NoWanderingZombie", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(pPassive.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                            nZombies = 0;
                            return true;
                        }
                    }
                }

                // If the current card is an Enemy then do not wipe all combat cards
                if (mpCurrentCard.Class != "Enemy")
                {
                    // With an enemy dealt card it stays in the list and the zombies join it; any
                    // other dealt card is replaced.
                    mlCurrentCombat.Clear();
                }

                for (int nZombie = 0; nZombie < nZombies; nZombie++)
                {
                    // Each zombie is drawn at random from CStatsManager.Data.WanderingZombies, so
                    // the same one can be drawn twice.
                    int nIndex = NGUITools.RandomRange(0, CStatsManager.Data.WanderingZombies.Count - 1);
                    AddToCombat(CStatsManager.Data.WanderingZombies[nIndex]);
                }

                break;
            }
        } 
        // Effects that break out of the switch return false.
        return false;
    }
    /// <summary>
    /// Applies one enemy or trap effect. It returns true when the effect has already moved the game
    /// on (card destroyed, equipment to pick, zombies blocked), so callers skip their normal
    /// follow-up.
    /// </summary>
    public bool ApplyCombatEffect(CombatEffect effect)
    {
        // Type
        switch( effect.TType )
        {
            // Wound damage goes through DeltDamage with no attacker type, so only armour valid for
            // "Other" applies.
            case "Wound" :
            {
                if (CGameManager.TestChance(effect.TChance) == true)
                {
                    int nDamage = CGameManager.GetValue(effect.TValue);
                    // The knife agent shows its own hit message and slash effect before the
                    // damage.
                    if (nDamage > 0 && mpCurrentCombat.Identifier == "Agent08")
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ChaosKnifeHit", CLocalisationManager.ETextType.EAllText));
                        CGameManager.InstantiateEffect("FX_Slash_Player");
                    }
                    // The result of DeltDamage is ignored; this case always returns false.
                    DeltDamage(nDamage, "None", "Other", null);
                }
                break;
            }

            // The dose goes through DeltRadiation and its armour pass.
            case "Radiation" :
            {
                if (CGameManager.TestChance(effect.TChance) == true)
                {
                    int nRadiation = CGameManager.GetValue(effect.TValue);
                    DeltRadiation(nRadiation);                    
                }
                break;
            }

            case "InfectVenom" :
            {
                // Infection only starts venom; an already poisoned player is not infected again.
                if (CGameManager.TestChance(effect.TChance) == true && Poison == 0)
                {
                    DeltPoison(1);  
                }
                break;
            }

            case "SpreadVenom" :
            {
                // Spread only raises existing venom, by 1, without an armour pass.
                if (CGameManager.TestChance(effect.TChance) == true && Poison > 0)
                {
                    StatsTakeDamage("Venom", 1);
                    Poison ++;
                    CGameManager.InstantiateEffect("FX_Venom");
                }
                break;
            }

            case "Wait" :
            {
                if (CGameManager.TestChance(effect.TChance))
                {
                    // Time values are doubled when spent, so mnTimeLost (half the amount) equals
                    // the value in messages. Example: 3 costs 6 time units.
                    int nTime = CGameManager.GetValue(effect.TValue);
                    // Pit with climbing skill
                    if (mpCurrentCard.Type == "Pit" && mpPlayer.meSkill == ESkillType.ST_Climbing)
                    {
                        // A climber in a pit loses no time; the value is kept only for the pit
                        // message.
                        mnTimeLost = nTime;
                        return false;
                    }

                    // Doubling matches ReduceTime's halving into mnTimeLost.
                    ReduceTime(nTime * 2);

                    if (mpCurrentCombat.Identifier == "Agent04")
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ChaosAgentTime", CLocalisationManager.ETextType.EAllText).Replace("%time", nTime.ToString()));
                    }
                }
                break;
            }

            case "DestroyEquipment" :
            {
                // With selection "All", each item is lost on its own chance; the index steps back
                // after each removal so no item is skipped.
                if (effect.TSelection == "All")
                {
                    string sLost = string.Empty;

                    // Lose each piece of equipment on a chance
                    for (int nEquipment = 0; nEquipment < Equipment.Count; nEquipment++)
                    {
                        if (CGameManager.TestChance(effect.TChance))
                        {
                            mlDestroyEquip.Add(Equipment[nEquipment]);
                            Equipment.RemoveAt(nEquipment);
                            nEquipment--;
                        }
                    }

                    // Names are joined with commas, and the last ends in a full stop.
                    for (int nDestroy = 0; nDestroy < mlDestroyEquip.Count; nDestroy ++)
                    {
                        WeaponInfo pWeapon = mlDestroyEquip[nDestroy];
                        sLost += CLocalisationManager.GetText(pWeapon.mpEquipment.Name, CLocalisationManager.ETextType.EAllText) + ((nDestroy < ( mlDestroyEquip.Count - 1 )) ? ", " : ".");
                    }
                    // Cleared so the next use starts empty.
                    mlDestroyEquip.Clear();

                    // Special text
                    string sAnnouncement = null;
                    // Only the suicide agent, mines and cave-in have messages; for any other card
                    // sAnnouncement stays null and that is what is shown.
                    switch (mpCurrentCombat.Name)
                    {
                        case "Enemy_ChaosAgent_Name" :
                        {
                            //  suicide agent
                            if (mpCurrentCombat.Identifier == "Agent07")
                            {
                                // The wound count from the last DeltDamage call is shown here, so
                                // the damage effect must come before this one in the list.
                                if (sLost != string.Empty)
                                {
                                    sAnnouncement = CLocalisationManager.GetText("Announcement_ItemLostSuicideAgent", CLocalisationManager.ETextType.EAllText).Replace("%items", sLost);
                                    sAnnouncement = sAnnouncement.Replace("%wounds", mnNoWounds.ToString() + " wounds ");
                                }
                                else
                                {
                                    sAnnouncement = CLocalisationManager.GetText("Announcement_NoItemLostSuicideAgent", CLocalisationManager.ETextType.EAllText).Replace("%wounds", mnNoWounds.ToString() + " wounds.");
                                }
                                CGameManager.InstantiateEffect("FX_Explosion");
                            }
                            break;
                        }

                        case "Trap_Mines_Name" :
                        {
                            // Mine messages always state the wounds from the last damage step.
                            if (sLost != string.Empty)
                            {
                                sAnnouncement = CLocalisationManager.GetText("Announcement_ItemLostMines", CLocalisationManager.ETextType.EAllText).Replace("%items", sLost);
                                sAnnouncement = sAnnouncement.Replace("%wounds", mnNoWounds.ToString() + " wounds ");
                            }
                            else
                            {
                                sAnnouncement = CLocalisationManager.GetText("Announcement_ItemNoLostMines", CLocalisationManager.ETextType.EAllText).Replace("%wounds", mnNoWounds.ToString() + " wounds ");
                            }
                            CGameManager.InstantiateEffect("FX_Explosion");
                            break;
                        }


                        case "Trap_CaveIn_Name" :
                        {
                            if (sLost != string.Empty)
                            {
                                sAnnouncement = CLocalisationManager.GetText("Announcement_ItemLostCaveIn", CLocalisationManager.ETextType.EAllText).Replace("%items", sLost);
                                sAnnouncement = sAnnouncement.Replace("%time", mnTimeLost.ToString());
                            }
                            else
                            {
                                sAnnouncement = CLocalisationManager.GetText("Announcement_NoItemLostCaveIn", CLocalisationManager.ETextType.EAllText).Replace("%time", mnTimeLost.ToString());
                            }
                            CSoundManager.PlaySFX("SFX_Cave_In");
                            break;
                        }
                    }

                    // Set even when null, as noted above.
                    mpMessageBox.SetText(sAnnouncement);
                }
                else if (effect.TSelection == "Player" && Equipment.Count > 0)
                {
                    // With selection "Player" and some equipment, the player chooses what to lose;
                    // true tells the caller not to go on.
                    GameState = EGameState.GS_LoseEquipment;
                    return true;
                }
                break;
            }

            case "DestroyEquipmentNotClothing":
            {
                // Only the "Random" selection is handled, and only when the chance passes.
                if (CGameManager.TestChance(effect.TChance) == false || effect.TSelection != "Random")
                {
                    break;
                }
                // Items with code "C" are never taken by this effect.
                List<WeaponInfo> pAvailableEquipment = Equipment.FindAll((WeaponInfo e) => { return (e.mpEquipment.Code != "C"); });
                if (pAvailableEquipment.Count > 0)
                {
                    // Picks one of the remaining items at random and removes it.
                    WeaponInfo pEquipment = pAvailableEquipment[NGUITools.RandomRange(0, pAvailableEquipment.Count - 1)];
                    Equipment.Remove(pEquipment);
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemLostLunatic", CLocalisationManager.ETextType.EAllText).Replace("%lunatic", CLocalisationManager.GetText(pEquipment.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                }
                else
                {
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NoItemLostLunatic", CLocalisationManager.ETextType.EAllText));
                }
                break;
            }

            case "DisruptEquipment" :
            {
                // Electrical items are disabled for twice the value in time units, the same
                // doubling as "Wait"; ReduceTime counts them down.
                if (effect.TSelection == "All" && CGameManager.TestChance(effect.TChance) == true)
                {
                    int nNumber = CGameManager.GetValue(effect.TValue);
                    foreach (WeaponInfo pInfo in Equipment)
                    {
                        if (pInfo.mpEquipment.Electrical == true)  
                        {
                            // The message is set once per electrical item, all with the same text.
                            pInfo.mnRoundsDisabled = nNumber * 2;

                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_MagneticField", CLocalisationManager.ETextType.EAllText).Replace("%time", nNumber.ToString()));
                        }
                    }
                }
                break;
            }

            case "ExitBuilding" :
            {
                // Starts the exit countdown; the card count is shown in the message.
                ExitRounds = CGameManager.GetValue(effect.TValue);
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeBuildingStart", CLocalisationManager.ETextType.EAllText).Replace("%cards", ExitRounds.ToString()));
                break;
            }

            case "RetraceSteps" :
            {
                int nRetrace = CGameManager.GetValue(effect.TValue);
                // Moves random discards back into the deck, then shows the retrace message.
                RetraceSteps(nRetrace);
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_Retrace", CLocalisationManager.ETextType.EAllText));
                break;   
            }

            case "AdditionalZombie" :
            {
                int nZombies = CGameManager.GetValue(effect.TValue);
                List<WeaponInfo> pPassives = CGameManager.GetCards("Passive");
                foreach (WeaponInfo pPassive in pPassives)
                {
                    foreach (CardEffect pCardEffect in pPassive.mpEquipment.CardEffects)
                    {
                        if (pCardEffect.IType == "NoWandering")
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NoWanderingZombie", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(pPassive.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                            nZombies = 0;
                            return true;
                        }
                    }
                }

                // If the current card is an Enemy then do not wipe all combat cards
                if (mpCurrentCard.Class != "Enemy")
                {
                    // Same rule as ApplyEffect's "AdditionalZombie": only a non-enemy dealt card
                    // is cleared from combat.
                    mlCurrentCombat.Clear();
                }

                for (int nZombie = 0; nZombie < nZombies; nZombie++)
                {
                    int nIndex = NGUITools.RandomRange(0, CStatsManager.Data.WanderingZombies.Count - 1);
                    AddToCombat(CStatsManager.Data.WanderingZombies[nIndex]);
                }
                break;
            }

            case "ZombieWait" :
            {
                // Waiting costs twice the value in time units, as with "Wait".
                mnZombieTime = CGameManager.GetValue(effect.TValue);
                ReduceTime(mnZombieTime * 2);

                // A "NoWandering" passive item removes the zombie checks but not the time cost.
                List<WeaponInfo> pPassives = CGameManager.GetCards("Passive");
                foreach (WeaponInfo pPassive in pPassives)
                {
                    foreach (CardEffect pCardEffect in pPassive.mpEquipment.CardEffects)
                    {
                        if (pCardEffect.IType == "NoWandering")
                        {
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NoWanderingZombie", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(pPassive.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                            return false;
                        }
                    }
                }
                // One check per time step is queued; DestroyCombatCard works through them in order
                // once combat ends. Example: value 2 queues two checks, each a zombie or null.
                for (int nTime = 0; nTime < mnZombieTime; nTime++)
                {
                    // Chance it has appeared
                    if (CGameManager.TestChance(effect.TChance) == true)
                    {
                        int nIndex = NGUITools.RandomRange(0, CStatsManager.Data.WanderingZombies.Count - 1);
                        mlWanderingChecks.Add(CStatsManager.Data.WanderingZombies[nIndex]);
                    }
                    else
                    {
                        // A null entry keeps the count of checks even when no zombie appears.
                        mlWanderingChecks.Add(null);
                    }
                }
                break;
            }

            case "EnableRanged" :
            {
                mbRangedAvailable = true;
                break;
            }

            case "DisableRanged" :
            {
                // Ranged is only disabled when no passive "NoReflex" effect applies, the same
                // effect that skips the reflex test.
                List<CardEffect> pEffectList = CGameManager.GetValidEffects(Equipment, mpCurrentCombat.Type, string.Empty, "NoReflex", "Passive");
                if (pEffectList.Count == 0)
                {
                    mbRangedAvailable = false;
                }
                break;
            }

            case "ReduceRandomStat" :
            {
                if (CGameManager.TestChance(effect.TChance) == false)
                {
                    break;
                }

                // Only stats above their floor (HtH 7, Reflex 6) can be lowered, so the clamp
                // never absorbs the loss.
                List<int> pPossibles = new List<int>();
                if (mpPlayer.mnHtH > 7)
                {
                    pPossibles.Add(0);
                } 
                if (mpPlayer.mnReflex > 6)
                {
                    pPossibles.Add(1);
                } 

                // With both at their floor, nothing happens.
                if (pPossibles.Count == 0)
                {
                    break;
                }

                // The candidate indexes are 0 for HtH and 1 for Reflex.
                int nStat = pPossibles[NGUITools.RandomRange(0, pPossibles.Count - 1)];

                switch ( nStat )
                {
                    case 0 :
                    {
                        HtH--;
                        break;
                    }

                    case 1 :
                    {
                        Reflex--;
                        break;
                    }
                }

                break;
            }

            case "MarksmanEncounter" :
            {
                if (CGameManager.TestChance(effect.TChance) == false)
                {
                    break;
                }

                // Adds to the card's marksman modifier used by every aim calculation until the
                // card ends.
                mnMarksCombat += CGameManager.GetValue(effect.TValue);
                break;
            }

            case "HtHEncounter" :
            {
                if (CGameManager.TestChance(effect.TChance) == false)
                {
                    break;
                }

                // Adds to mnHtHCombat, which GS_EnemyMelee adds to the modifier.
                mnHtHCombat += CGameManager.GetValue(effect.TValue);
                break;
            }

            case "DestroyEnemy":
            {
                if (CGameManager.TestChance(effect.TChance) == true)
                {
                    // Destroys the card and returns true so the caller does not go on with it.
                    DestroyCombatCard();
                    return true;
                }
                break;
            }

            case "DestroyPlayer":
            {
                if (CGameManager.TestChance(effect.TChance) == true)
                {
                    // A passed chance passes "EndGame_Slime" to ExitGame.
                    CGameManager.ExitGame("EndGame_Slime");
                }
                break;
            }
        }
        return false;
    }
    /// <summary>
    /// Spends one use of an item. Items with Uses 0 are never consumed and return false. When uses
    /// run out on a discard item it is removed, and noted in mpDestroyedEquipment if also flagged
    /// Destroy; true then tells loop callers to step back one index.
    /// </summary>
    public bool UseItem(WeaponInfo equipment)
    {
        // Not a Clear card
        if (equipment.mpEquipment.Uses == 0)
        {
            // Uses 0 means unlimited, so nothing is counted or played.
            return false;
        }

        // Custom FX for geiger counter
        if (equipment.mpEquipment.Name == "Item_GeigerCounter_Name")
        {
            // The geiger counter always plays its own effect.
            CGameManager.InstantiateEffect("FX_GeigerCounter");
        }
        // Gunshot, no separate hiding effect
        else if (GameState != EGameState.GS_AttackMarksman && GameState != EGameState.GS_AttackLucky && equipment.mpEquipment.EquipmentFX != null)
        {
            // In the two shooting states the effect is not played here, because the shot plays it
            // after the result.
            CGameManager.InstantiateEffect(equipment.mpEquipment.EquipmentFX);
        }

        // Use game equipment
        equipment.mnWeaponUses--;
        // Example: 1 use left on a discard item drops to 0 and removes it; a kept item stays at 0
        // until refilled.
        if (equipment.mnWeaponUses <= 0 && equipment.mpEquipment.Discard)
        {
            if (equipment.mpEquipment.Destroy == true)
            {
                Debug.Log("Destroying");
                mpPlayer.mpDestroyedEquipment.Add(equipment.mpEquipment.Name);
            }
            // Removal also ends any CATS marking, since that lives on this WeaponInfo.
            Equipment.Remove(equipment);
            return true;
        }
        return false;
    }
    /// <summary>
    /// An item can be used unless it is disabled for some time units, or it has limited uses and
    /// none are left. Items with Uses 0 are never spent.
    /// </summary>
    public bool CanUseItem(WeaponInfo useEquipment)
    {
        // Both conditions are read from the per-run WeaponInfo.
        if (useEquipment.mnRoundsDisabled > 0 || (useEquipment.mpEquipment.Uses > 0 && useEquipment.mnWeaponUses == 0))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Moves up to numCards random cards from the discard pile back into the current deck,
    /// inserting each from index 1 on so the current card stays at the front.
    /// </summary>
    private void RetraceSteps(int numCards)
    {
        // Asking for more cards than the pile holds moves the whole pile.
        if (numCards > mlCurrentDiscard.Count)
        {
            numCards = mlCurrentDiscard.Count;
        }
        Debug.Log("Discard before " + mlCurrentDiscard.Count);
        for(int nCard = 0; nCard < numCards; nCard ++)
        {
            // Each pick is random over the remaining pile, so the same card cannot be picked
            // twice.
            StatsCardBase pStatsCard = mlCurrentDiscard[NGUITools.RandomRange(0, mlCurrentDiscard.Count - 1)];
            mlCurrentDiscard.Remove(pStatsCard);
            // The insert point lies between 1 and the deck count minus 1, as passed to
            // NGUITools.RandomRange.
            mlCurrentDeck.Insert(NGUITools.RandomRange(1, mlCurrentDeck.Count - 1), pStatsCard);
        }
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_Retrace", CLocalisationManager.ETextType.EAllText));
        Debug.Log("Discard after " + mlCurrentDiscard.Count);
    }
    /// <summary>
    /// Appends an enemy to the fight; it becomes the target only when no card is current.
    /// </summary>
    public void AddToCombat(StatsEnemy pEnemy)
    {
        // Added after any cards already present; order decides which zombie a single-target flow
        // sees first.
        mlCurrentCombat.Add(pEnemy); 
        // Initial
        if (mpCurrentCombat == null)
        {
            mpCurrentCombat = mlCurrentCombat[0];
        }
    }
    /// <summary>
    /// Handles the player choosing to go on with the card. Traps either start a reflex test or
    /// apply their effects; clear and empty cards risk a wandering zombie; dumps, first aid and
    /// secret passages finish in their own ways; an enemy starts the next round.
    /// </summary>
    public void ContinueCard()
    {
        // Going on with the card ends any secret-passage bypass.
        BypassRounds = 0;
        // The class comes from the combat card when there is one, else from the dealt card, so a
        // zombie added to a trap card is handled as an enemy.
        switch ((mpCurrentCombat != null ? mpCurrentCombat.Class : mpCurrentCard.Class))
        {
            case ("Trap"):
            {
                // The dealt card is used for trap data, since a trap is always the dealt card.
                StatsTrap pTrap = (StatsTrap)mpCurrentCard;

                // A trap with a reflex save leaves the effects to ReflexLose; the rest apply them
                // now.
                if (pTrap.TrapSave == "Reflex")
                {
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ReflexTestTrap", CLocalisationManager.ETextType.EAllText).Replace("%reflexes", mpPlayer.mnReflex.ToString()));
                    GameState = EGameState.GS_StartReflex;
                }
                else
                {
                    // Radiation snapshot for the tutorial check at the end.
                    int nRadiationPoint = Radiation;
                    bool bHasDelt = false;
                    // GENERIC CHECK
                    if (pTrap.TrapEffects != null)
                    {
                        // Sound and effect for the trap type, chosen by name.
                        switch (pTrap.Name)
                        {
                            case "Trap_Wire_Name":
                            case "Trap_Net_Name":
                            {
                                CSoundManager.PlaySFX("SFX_Trap");
                                break;
                            }
                            case "Trap_SpikedPit_Name":
                            case "Trap_CaveIn_Name":
                            {
                                CSoundManager.PlaySFX("SFX_Cave_In");
                                break;
                            }
                            case "Trap_MagneticField_Name":
                            {
                                CGameManager.InstantiateEffect("FX_Electric_Weapon");
                                break;
                            }
                            case "Trap_WeakFloorboards_Name":
                            {
                                CSoundManager.PlaySFX("SFX_Floorboards");
                                break;
                            }
                        }
                        // Every effect runs; any that moves the game on marks the card as dealt
                        // with.
                        foreach (CombatEffect pEffect in pTrap.TrapEffects)
                        {
                            if (ApplyCombatEffect(pEffect))
                            {
                                bHasDelt = true;
                            }
                        }
                    }

                    // Card specific sounds and messages
                    switch (mpHouseCard.mpStatsCard.Name)
                    {
                        // A second switch on the shown card adds messages; the wire trap names the
                        // zombie wait time.
                        case "Trap_Wire_Name":
                        {
                            CSoundManager.PlaySFX("SFX_Trap");
                            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_WireFail", CLocalisationManager.ETextType.EAllText).Replace("%time", mnZombieTime.ToString()));
                            break;
                        }
                        case "Trap_Net_Name":
                        {
                            CSoundManager.PlaySFX("SFX_Trap");
                            break;
                        }
                        case "Trap_SpikedPit_Name":
                        case "Trap_CaveIn_Name":
                        {
                            CSoundManager.PlaySFX("SFX_Cave_In");
                            break;
                        }
                        case "Trap_MagneticField_Name":
                        {
                            CGameManager.InstantiateEffect("FX_Electric_Weapon");
                            break;
                        }
                        case "Trap_WeakFloorboards_Name":
                        {
                            CSoundManager.PlaySFX("SFX_Floorboards");
                            break;
                        }
                    }
                    // Check for card destroying effects and ambushing enemies works like the zombie bypass check

                    if (bHasDelt == true)
                    {
                        DestroyCombatCard();
                        return;
                    }
                    else if (pTrap.Type == "Ambush")
                    {
                        // An ambush with several enemies opens the card-select screen with no
                        // target set, and GS_SelectEnemy waits for the pick.
                        if (mlCurrentCombat.Count > 1)
                        {  
                            // Clearing the target lets GS_SelectEnemy in Update wait for a choice.
                            mpCurrentCombat = null;
                            CCardSelectScreen pScreen = CUIManager.GetScreen("CardSelect").GetComponent<CCardSelectScreen>();
                            pScreen.CardSelect(mlCurrentCombat);
                            pScreen.SetOptions(false, true, true, EGameState.GS_None);
                            // Saved for the selection screen to return to.
                            meTargetState = EGameState.GS_Responce;
                            string sText = CLocalisationManager.GetText("EquipmentSelect_EnemyCardText", CLocalisationManager.ETextType.EAllText);
                            pScreen.SetText(CLocalisationManager.GetText("EquipmentSelect_EnemyCardTitle", CLocalisationManager.ETextType.EAllText), sText);
                            CUIManager.SetActiveScreen("CardSelect", 0.5f, 0.5f, false, true);
                            GameState = EGameState.GS_SelectEnemy;
                        }
                        else
                        {
                            // A single ambusher becomes the target at once.
                            mpCurrentCombat = mlCurrentCombat[0];
                            mpHouseCard.SetCardData(mpCurrentCombat, mbCardIsEscapeable, true);
                            GameState = EGameState.GS_Responce;
                        }
                    }
                    else
                    {
                        // Any other trap is finished once its effects have run.
                        DestroyCombatCard();
                    }

                    // TUTORIAL
                    if (nRadiationPoint != Radiation && nRadiationPoint == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Radiation) == false)
                    {
                        // The tutorial returns to the card end, on top of whatever state the trap
                        // left.
                        meTargetState = EGameState.GS_EndCard;
                        mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Radiation", CLocalisationManager.ETextType.EAllText));
                        mpMessageBox.SetHighlightState(true);
                        CGameManager.SetTutorialComplete(ETutorial.T_Radiation);
                        GameState = EGameState.GS_TutorialConfirm;
                    }
                }
                break;
            }
            // Clear and empty cards roll for a wandering zombie; one that appears replaces the
            // card in combat.
            case ("Clear"):
            case ("Empty"):
            {
                // Enemy Wandering Checks
                if (WanderingZombie() == true)
                {
                    // The list and target are cleared first, so AddToCombat makes the zombie the
                    // target.
                    mlCurrentCombat.Clear();
                    mpCurrentCombat = null;
                    AddWanderingZombie();
                    GameState = EGameState.GS_Responce;
                }
                else
                {
                    DestroyCombatCard();
                }
                break;
            }
            // Dump choices were made through the dump states, so the card just finishes.
            case ("Dump"):
            {
                // Custom paths since they are forcefully set
                DestroyCombatCard();
                break;
            }
            case ("FirstAid"):
            {
                // Grant a medikit
                StatsEquipmentBase pMedic = CStatsManager.GetAllEquipment.Find((StatsEquipmentBase e) => { return e.Name == "Item_MediKit_Name"; });
                // Gives one medikit from the full catalogue if it exists there.
                if (pMedic != null)
                {
                    Equipment.Add(new WeaponInfo(pMedic));
                }
                DestroyCombatCard();
                break;
            }
            // A secret passage rolls its length now and finishes after the GS_AttackRoll timer.
            case ("Secret"):
            {
                mdProcessRoll = new ProcessRoll(DestroyCombatCard);
                GameState = EGameState.GS_AttackRoll;
                // The roll plus 1 is the number of cards to bypass. Example: a roll of 7 gives 8.
                BypassRounds = CGameManager.DiceRoll(1, 2, 6, 0, true) + 1;
                break;
            }
            case ("Enemy"):
            {
                // Going on against an enemy is simply another round.
                NewCombatRound();
                break;
            }
        }
    }
    /// <summary>
    /// Resets every die under mpDice; safe to call before InitialiseGame because of the null check.
    /// </summary>
    public void ResetAllDice()
    {
        if (mpDice != null)
        {
            foreach (Transform pDice in mpDice.transform)
            {
                pDice.GetComponent<DiceRoller>().ResetDice();
            }
        }
    }
    /// <summary>
    /// A passed reflex test finishes a trap with the trap score, or moves on to aiming against an
    /// enemy.
    /// </summary>
    private void ReflexWin()
    { 
        if (mpCurrentCombat.Class == "Trap")
        {
            // Avoiding a trap always gives the standard trap score.
            DeltaScore(CStatsManager.Stats.TrapScore);
            string sText = CLocalisationManager.GetText("Announcement_TrapAvoidedDefault", CLocalisationManager.ETextType.EAllText);
            mpMessageBox.SetText(sText);            
            DestroyCombatCard();
        }
        else
        {
            GameState = EGameState.GS_StartMarksman;
        }      
    }
    /// <summary>
    /// A failed reflex test applies the trap's effects, shows the pit or floorboard message and
    /// finishes the trap. Against an enemy it only loses the shot and returns to the response.
    /// </summary>
    private void ReflexLose()
    {        
        if (mpCurrentCombat.Class == "Trap")
        {
            StatsTrap pTrap = (StatsTrap)mpCurrentCombat;

            // Effects run before the messages so mnNoWounds and mnTimeLost hold this trap's
            // values.
            if (pTrap.TrapEffects != null)
            {
                foreach (CombatEffect pEffect in pTrap.TrapEffects)     
                {
                    ApplyCombatEffect(pEffect);
                }
            }
            // Other traps keep whatever message their effects set.
            string sText = null;
            switch (mpCurrentCombat.Name)
            {
                case "Trap_SpikedPit_Name" :
                {
                    sText = CLocalisationManager.GetText("Announcement_PitFail", CLocalisationManager.ETextType.EAllText);
                    sText = sText.Replace("%wounds", mnNoWounds.ToString());
                    sText = sText.Replace("%time", mnTimeLost.ToString());
                    mpMessageBox.SetText(sText);
                    break;
                }
                case "Trap_WeakFloorboards_Name" :
                {
                    sText = CLocalisationManager.GetText("Announcement_WeakFloorboardsFail", CLocalisationManager.ETextType.EAllText);
                    sText = sText.Replace("%time", mnZombieTime.ToString());
                    mpMessageBox.SetText(sText);
                    break;
                }
            }
            // The trap card always ends after its effects.
            DestroyCombatCard();
        }
        else
        {
            // The chosen weapon is dropped; no use was spent, since RangedAttack had not run.
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootReflexFail", CLocalisationManager.ETextType.EAllText));
            mpCurrentItem = null;
            GameState = EGameState.GS_Responce;
        }
    }
    /// <summary>
    /// A hit kills the target: the kill is counted, enemies give combat score, the weapon's effect
    /// and sound play and the card is destroyed.
    /// </summary>
    private void RangedWin()
    {
        // Update stats screen
        StatsKillEnemy(mpCurrentCombat.Type);
        // Non-enemies such as doors give no combat score.
        if (mpCurrentCombat.Class == "Enemy")
        {
            StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;            
            DeltaScore(pStatsEnemy.CombatScore);
        }

        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootSuccess", CLocalisationManager.ETextType.EAllText).Replace("%targetName", CLocalisationManager.GetText(mpCurrentCombat.Name, CLocalisationManager.ETextType.EAllText)));
        // The effect plays here because UseItem skips it during GS_AttackMarksman.
        CGameManager.InstantiateEffect(mpCurrentItem.mpEquipment.EquipmentFX);
        if (!string.IsNullOrEmpty(mpCurrentItem.mpEquipment.Sound))
        {
            CSoundManager.PlaySFX(mpCurrentItem.mpEquipment.Sound);
        }
        // Cleared before DestroyCombatCard, so the next target starts with no weapon.
        mpCurrentItem = null;
        DestroyCombatCard();
    }
    /// <summary>
    /// A miss ends the shot and returns to the response; the use was already spent.
    /// </summary>
    private void RangedLose()
    {        
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootFail", CLocalisationManager.ETextType.EAllText).Replace("%targetName", CLocalisationManager.GetText(mpCurrentCombat.Name, CLocalisationManager.ETextType.EAllText)));
        mpCurrentItem = null;
        GameState = EGameState.GS_Responce;
    }    
    /// <summary>
    /// A won exchange. The Darkness and slime are only overpowered, leading to a lucky shot if a
    /// ranged card fits, or else the next round; other enemies are killed and destroyed.
    /// </summary>
    private void MeleeWin()
    {
        // Update stats screen
        StatsKillEnemy(mpCurrentCombat.Type);

        // Darkness is only overpowered, not destroyed, in melee
        if (mpCurrentCombat.Type == "Darkness")
        {
            // Overpowering counts as a kill for the tally even though the Darkness stays.
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_OverPowerDarkness", CLocalisationManager.ETextType.EAllText));
            if (CGameManager.GetCards("Ranged", mpCurrentCombat.Type).Count > 0)
            {
                GameState = EGameState.GS_ResponceLucky;
            }
            else 
            {
                NewCombatRound();
            }
        }
        // Same for slime
        else if (mpCurrentCombat.Type == "Slime")
        {
            // Slime behaves like the Darkness here.
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_CombatAutoWin_Slime", CLocalisationManager.ETextType.EAllText));
            if (CGameManager.GetCards("Ranged", mpCurrentCombat.Type).Count > 0)
            {
                GameState = EGameState.GS_ResponceLucky;
            }
            else 
            {
                NewCombatRound();
            }
        }
        else
        {
            // A real kill gives combat score, a punch effect for bare hands or the weapon's effect
            // and sound.
            if (mpCurrentCombat.Class == "Enemy")
            {
                StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;            
                DeltaScore(pStatsEnemy.CombatScore);
            }

            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_MeleeSuccess", CLocalisationManager.ETextType.EAllText).Replace("%targetName", CLocalisationManager.GetText(mpCurrentCombat.Name, CLocalisationManager.ETextType.EAllText)));
            // Bare-handed wins show the punch effect.
            if (mpCurrentItem == null)
            {
                CGameManager.InstantiateEffect("FX_Punch");
            }
            else
            {
                CGameManager.InstantiateEffect(mpCurrentItem.mpEquipment.EquipmentFX);
                if (!string.IsNullOrEmpty(mpCurrentItem.mpEquipment.Sound))
                {
                    CSoundManager.PlaySFX(mpCurrentItem.mpEquipment.Sound);
                }
            }
            // Finishes the enemy and moves on to the next target, a queued zombie or the card end.
            DestroyCombatCard();
        }
        // Cleared on every path, after DestroyCombatCard.
        mpCurrentItem = null;
    }
    /// <summary>
    /// A lost exchange: the enemy's wounds are rolled, extra-wound handling may take over, hit
    /// effects apply, then a lucky shot or the next round follows, with a venom or radiation
    /// tutorial if this was the first dose.
    /// </summary>
    private void MeleeLose()
    {
        StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;
        // Losing opens the lucky shot for this exchange.
        mbLuckyAvailable = true;
        // Wounds lie between the enemy's minimum and maximum as passed to NGUITools.RandomRange.
        int nWounds = NGUITools.RandomRange(pEnemy.MinimumWoundsCaused, pEnemy.MaximumWoundsCaused);
        // Snapshots for the first-dose tutorials below.
        int nCheckPoison = Poison;
        int nCheckRadiation = Radiation;
        // Hack to deal extra wounds
        if (CGameManager.ExtraWoundsTest(nWounds) == true)
        {
            // When the extra-wound test handles the loss, the rest is skipped.
            return;
        }

        // Delt Damage
        CGameManager.InstantiateEffect(mpCurrentCombat.CardFX);
        // Special effects
        bool bHasDelt = false;
        // A hit effect that moves the game on, such as choosing equipment to lose, ends this
        // method.
        if (pEnemy.HitEffects != null)
        {
            foreach (CombatEffect pEffect in pEnemy.HitEffects)
            {
                if (ApplyCombatEffect(pEffect) == true && bHasDelt == false)
                {
                    bHasDelt = true;
                }
            }
        }
        // No more effects needed
        if (bHasDelt == true)
        {
            return;
        }

        // Check for lucky shot
        bool bHasLucky = false;
        // A hit effect may have left no combat card, in which case nothing more is chosen.
        if (mpCurrentCombat != null)
        {
            // The lucky shot needs both the flag and a ranged card valid for the target.
            if (mbLuckyAvailable == true && CGameManager.GetCards("Ranged", mpCurrentCombat.Type).Count > 0)
            {
                bHasLucky = true;
            }
            else
            {
                NewCombatRound();
            }
        }
        // Cleared before any tutorial changes the state.
        mpCurrentItem = null;

        // Tutorials
        if (nCheckRadiation != Radiation && nCheckRadiation == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Radiation) == false)
        {
            // The tutorial resumes where the round went: the lucky shot, or the state NewCombatRound set.
            meTargetState = bHasLucky ? EGameState.GS_ResponceLucky : GameState;
            // The lucky-shot state is reached through the tutorial's confirm rather than set
            // directly.
            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Radiation", CLocalisationManager.ETextType.EAllText));
            mpMessageBox.SetHighlightState(true);
            CGameManager.SetTutorialComplete(ETutorial.T_Radiation);
            GameState = EGameState.GS_TutorialConfirm;
        }
        else if (nCheckPoison != Poison && nCheckPoison == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Venom) == false)
        {
            // Venom tutorial takes second place to radiation when both first doses happen at once.
            meTargetState = bHasLucky ? EGameState.GS_ResponceLucky : GameState;
            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Venom", CLocalisationManager.ETextType.EAllText));
            mpMessageBox.SetHighlightState(true);
            CGameManager.SetTutorialComplete(ETutorial.T_Venom);
            GameState = EGameState.GS_TutorialConfirm;
        }
        else if (bHasLucky)
        {
            // No tutorial, so the lucky shot opens straight away.
            GameState = EGameState.GS_ResponceLucky;
        }
    }
    /// <summary>
    /// A draw also opens the lucky shot when a ranged card fits; otherwise the next round starts.
    /// </summary>
    private void MeleeDraw()
    {
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_MeleeDraw", CLocalisationManager.ETextType.EAllText));
        // Set so a later lucky-shot check in this exchange sees it.
        mbLuckyAvailable = true;
        if (CGameManager.GetCards("Ranged", mpCurrentCombat.Type).Count > 0)
        {
            GameState = EGameState.GS_ResponceLucky;
        }
        else 
        {
            NewCombatRound();
            mpCurrentItem = null;
        }
    }
    /// <summary>
    /// Starts the next round and drops the weapon.
    /// </summary>
    private void LuckyLose()
    {
        NewCombatRound();
        mpCurrentItem = null;
    }
    /// <summary>
    /// A lucky kill: counted, scored for enemies and destroyed; the item goes after destruction.
    /// </summary>
    private void LuckyWin()
    {
        // Update stats screen
        StatsKillEnemy(mpCurrentCombat.Type);

        if (mpCurrentCombat.Class == "Enemy")
        {
            StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;            
            DeltaScore(pStatsEnemy.CombatScore);
        }

        DestroyCombatCard();
        mpCurrentItem = null;
    }
    /// <summary>
    /// Deferred heal: adds the amount rolled in the "Heal" effect, clamped by Wounds to the
    /// maximum, spends a use of the current item and ends the card.
    /// </summary>
    public void HealPlayer()
    {
        // Example: 3 of 7 wounds with a roll of 5 gives 8, clamped to 7.
        Wounds += mnPlayerVar;
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemUsed", CLocalisationManager.ETextType.EAllText));
        UseItem(mpCurrentItem);
        mpCurrentItem = null;
        GameState = EGameState.GS_EndCard;
    } 
    /// <summary>
    /// A successful escape gives bypass score, costs a random 1 to 6 time units (as passed to
    /// NGUITools.RandomRange), loses any thrown knife and finishes the card.
    /// </summary>
    private void EscapeWin()
    {
        if (mpCurrentCombat.Class == "Enemy")
        {
            StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;            
            DeltaScore(pStatsEnemy.BypassScore);
        }

        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeSuccess", CLocalisationManager.ETextType.EAllText));
        // The cost varies per escape.
        ReduceTime(NGUITools.RandomRange(1, 6));
        // Lose knife on escape
        if (mpKnifeThrown != null)
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ItemLostKnife", CLocalisationManager.ETextType.EAllText));
            mpKnifeThrown = null;
        }

        // Destroy combat card and move on: DestroyCombatCard ends the card, or goes on to an
        // enemy still in combat or a wandering one.
        DestroyCombatCard();
    }
    /// <summary>
    /// A failed escape: the enemy's hit effects run, the extra-wound test is made with the enemy's
    /// maximum wounds, first-dose tutorials may show, and the player returns to the response.
    /// </summary>
    private void EscapeLose()
    {
        StatsEnemy pEnemy = (StatsEnemy)mpCurrentCombat;

        // Lose a wound
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeFail", CLocalisationManager.ETextType.EAllText));

        // Check effects
        int nCheckPoison = Poison;
        // Snapshots for the tutorials below.
        int nCheckRadiation = Radiation;
        bool bHasDelt = false;
        // Every hit effect runs; one that moves the game on is remembered for the end.
        if (pEnemy.HitEffects != null)
        {
            foreach (CombatEffect pEffect in pEnemy.HitEffects)
            {
                if (ApplyCombatEffect(pEffect) == true)
                {
                    bHasDelt = true;
                }
            }
        }
        // Unlike MeleeLose, its result is not checked here.
        CGameManager.ExtraWoundsTest(pEnemy.MaximumWoundsCaused);
       
        // Tutorials
        if (nCheckPoison != Poison && nCheckPoison == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Venom) == false)
        {
            meTargetState = EGameState.GS_Responce;
            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Venom", CLocalisationManager.ETextType.EAllText));
            mpMessageBox.SetHighlightState(true);
            CGameManager.SetTutorialComplete(ETutorial.T_Venom);
            GameState = EGameState.GS_TutorialConfirm;
        }
        // Both tutorials can fire in turn; the radiation one then replaces the venom text, and
        // both return to the response.
        if (nCheckRadiation != Radiation && nCheckRadiation == 0 && mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_Radiation) == false)
        {
            meTargetState = EGameState.GS_Responce;
            mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_Radiation", CLocalisationManager.ETextType.EAllText));
            mpMessageBox.SetHighlightState(true);
            CGameManager.SetTutorialComplete(ETutorial.T_Radiation);
            GameState = EGameState.GS_TutorialConfirm;
        }

        // Ends back at the response, unless a hit effect has entered another state (an item to
        // lose) or a tutorial above waits for its confirm, which then returns to the response.
        if (bHasDelt == false && GameState != EGameState.GS_TutorialConfirm)
        {
            GameState = EGameState.GS_Responce;
        }
    }
    /// <summary>
    /// A successful hide gives bypass score, drops every enemy, clears the animation and ends the
    /// card.
    /// </summary>
    public void HideSuccess()
    {
        // Update game score
        if (mpCurrentCombat.Class == "Enemy")
        {
            StatsEnemy pStatsEnemy = (StatsEnemy)mpCurrentCombat;            
            DeltaScore(pStatsEnemy.BypassScore);
        }
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_HiddenUse", CLocalisationManager.ETextType.EAllText));
        // All enemies are dropped, so DestroyCombatCard finds nothing left to fight.
        mlCurrentCombat.Clear();
        DestroyCombatCard();
        mpHouseCard.ClearAnimation();
        // Forced last, so the card ends whatever DestroyCombatCard chose.
        GameState = EGameState.GS_EndCard;
    }
    /// <summary>
    /// Hiding can be tried once per card; after a failure only fighting or escaping remains.
    /// </summary>
    public void HideFail()
    {
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_HideFailed", CLocalisationManager.ETextType.EAllText));
        mbHideAvailable = false;
        GameState = EGameState.GS_Responce;
    }
    /// <summary>
    /// Returns whether a wandering zombie appears. A passive "NoWandering" item always prevents it,
    /// otherwise the CGameManager.DiceRoll result must be 6 or more.
    /// </summary>
    public bool WanderingZombie()
    {
        // The blocking item is named in a message except when GameTime is exactly 60, when
        // ReduceTime's nightfall message may be showing.
        List<WeaponInfo> pPassives = CGameManager.GetCards("Passive");
        foreach (WeaponInfo pPassive in pPassives)
        {
            foreach (CardEffect pCardEffect in pPassive.mpEquipment.CardEffects)
            {
                if (pCardEffect.IType == "NoWandering")
                {
                    if (GameTime != 60)
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NoWanderingZombie", CLocalisationManager.ETextType.EAllText).Replace("%items", CLocalisationManager.GetText(pPassive.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
                    }
                    return false;
                }
            }
        }

        // Only a result of 6 or more brings a zombie; anything lower shows the no-zombie text.
        if (CGameManager.DiceRoll(1, 1, 6, 0, false) >= 6)
        {
            return true;
        }

        mpMessageBox.SetText(CLocalisationManager.GetText("Enemy_WanderingZombieCheck_None", CLocalisationManager.ETextType.EAllText));
        return false;
    }
    public void AddWanderingZombie()
    {
        // Draws one zombie at random from CStatsManager.Data.WanderingZombies.
        int nIndex = NGUITools.RandomRange(0, CStatsManager.Data.WanderingZombies.Count - 1);
        StatsEnemy pEnemy = CStatsManager.Data.WanderingZombies[nIndex];
        // A wandering zombie comes at the end of a card, so it replaces a card still listed there
        // (a dump that was taken, a room that was bypassed) as the only combat card and target.
        mlCurrentCombat.Clear();
        AddToCombat(pEnemy);
        // Set explicitly because AddToCombat keeps a non-null target.
        mpCurrentCombat = mlCurrentCombat[0];
        mpHouseCard.SetCardData(mpCurrentCombat, mpCurrentCombat.Escape, true);          
        mpMessageBox.SetText(CLocalisationManager.GetText("Enemy_WanderingZombie_Text", CLocalisationManager.ETextType.EAllText));
        // A new zombie can always be shot at.
        mbRangedAvailable = true;
    }
    #endregion

    #region CLASS_EXTRAS
    /// <summary>
    /// Changes only the next track; Update starts it once the current track stops.
    /// </summary>
    public static void SetMusic(string musicTag)
    {
        NextMusic = musicTag;
    }
    /// <summary>
    /// Spends time units, handles the music and night thresholds, calls ExitGame at 0 and counts
    /// down disabled equipment by the same amount.
    /// </summary>
    public void ReduceTime(int deltaTime)
    {
        // Integer division: 3 time units record 1 for messages.
        mnTimeLost = deltaTime / 2;
        // The previous time lets each threshold fire only when crossed.
        int nPrevTime = GameTime;
        GameTime -= deltaTime;
        CSoundManager.PlaySFX("SFX_Time_Advance");

        // Only the first matching branch runs per call. Example: 95 to 55 sets "Music_Game_02"
        // only, and no nightfall message is shown.
        if (nPrevTime > 90 && GameTime <= 90)
        {
            SetMusic("Music_Game_02");
        }        
        else if (nPrevTime > 60 && GameTime <= 60)
        {
            SetMusic("Music_Game_03");

            // TUTORIAL
            if (mbShowTutorial == true && CGameManager.GetTutorialComplete(ETutorial.T_DayNight) == false)
            {
                // The tutorial returns to the card end, the exit or a new card, whichever fits the
                // state at the time.
                if (GameState == EGameState.GS_EndCard || GameState == EGameState.GS_ExitBuilding)
                {
                    meTargetState = GameState;
                }
                else
                {
                    meTargetState = EGameState.GS_SetCard;
                }
                mpMessageBox.SetText(CLocalisationManager.GetText("Tutorial_DayNight", CLocalisationManager.ETextType.EAllText));
                GameState = EGameState.GS_TutorialConfirm;
                mpMessageBox.SetHighlightState(true);
                CGameManager.SetTutorialComplete(ETutorial.T_DayNight);
                CGameManager.InstantiateEffect("FX_Clock");
            }
            else
            {
                // Outside the tutorial, nightfall is announced with the clock effect.
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_NightFalls", CLocalisationManager.ETextType.EAllText));
                CGameManager.InstantiateEffect("FX_Clock");
            }
        }
        else if (nPrevTime > 30 && GameTime <= 30)
        {
            SetMusic("Music_Game_04");
        }
        else if (GameTime <= 0)
        {
            // Out of time
            CGameManager.ExitGame("EndGame_Time");
        }

        // Electrical items disabled by a magnetic field recover by the time spent, never below 0.
        foreach (WeaponInfo pEquipment in Equipment)
        {
            pEquipment.mnRoundsDisabled -= deltaTime;
            if (pEquipment.mnRoundsDisabled < 0)
            {
                pEquipment.mnRoundsDisabled = 0;
            }
        }
    }
    /// <summary>
    /// Plays the flip sound and animation and hides the highlight that SetCard showed.
    /// </summary>
    public void FlipCard()
    {
        // Play card flipping sound and animation
        CSoundManager.PlaySFX("SFX_Card_Flip");
        mpCardAnimation.Play();
        mpHouseCard.StartAnimation();
        mpHouseCard.mpHighlight.SetActive(false);
    }
    /// <summary>
    /// Deals the front card of mlCurrentDeck, resets every per-card value, makes it the only combat
    /// card, clears wandering checks and saves progress through CGameManager.SetSaveState.
    /// </summary>
    public void SetCard()
    {
        // The card stays in the deck until DestroyCurrentCard or a reshuffle removes it.
        mpCurrentCard = mlCurrentDeck[0];
        // The Darkness can never be bypassed.
        if (mpCurrentCard.Name == "Enemy_Darkness_Name")
        {
            BypassRounds = 0;
        }

        // Only enemies and traps carry their own escape flag; other cards cannot be escaped.
        switch (mpCurrentCard.Class)
        {
            case ("Enemy"):
            case ("Trap"):
            {
                mbCardIsEscapeable = mpCurrentCard.Escape;
                break;
            }
            default:
            {
                mbCardIsEscapeable = false;
                break;
            }
        }

        // Rest Stage
        mpCardAnimation.gameObject.SampleAnimation(mpCardAnimation.clip, 0);
        // The equipment button is enabled again and the card highlighted for the click in
        // GS_PreAction.
        mpUIScreen.mpEquipmentScreenButton.GetComponent<UIButton>().isEnabled = true;
        mpHouseCard.mpHighlight.SetActive(true);
        // The saved card ID lets a loaded game resume on this card.
        mpHouseCard.SetCardData(mpCurrentCard, mbCardIsEscapeable);
        mpPlayer.mCurrentCardID = mpCurrentCard.Identifier;
        // Per-card combat values reset: round count, modifiers, availability flags and escape
        // lock.
        mnRound = 0;
        HtHModifier = 0;
        mnLuckyModifier = 0;
        mnHtHCombat = 0;
        mnMarksCombat = 0;
        mbRangedAvailable = true;
        mbLuckyAvailable = false;
        // Hiding starts available; the response still requires the hiding skill.
        mbHideAvailable = true;
        mnRoundsEscapeDisabled = 0;
        mbAutoEscape = false;
        // Done after reset
        if (mpPlayer.meSkill == ESkillType.ST_Hiding)
        {
            mbHideAvailable = true;
        }

        // Reset combat stuff
        mlCurrentCombat.Clear();

        // Set to current card
        mpCurrentCombat = mpCurrentCard;
        // The dealt card is the first and only combat card until effects add zombies.
        mlCurrentCombat.Add(mpCurrentCard);

        // Reset wandering checks
        mlWanderingChecks.Clear();

        // Save progress
        CGameManager.SetSaveState(mpPlayer);
    }
    /// <summary>
    /// Picks the reveal message: a clear card announces its wandering check, traps and enemies
    /// their encounter, with the enemy's name, and others a default text.
    /// </summary>
    public void SetCardMessage()
    {
        // Clear is matched by type here but by class elsewhere.
        if (mpCurrentCombat.Type == "Clear")
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Enemy_WanderingZombieCheck_Text", CLocalisationManager.ETextType.EAllText));
        }
        else if (mpCurrentCombat.Class == "Trap")
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EncounterTrap", CLocalisationManager.ETextType.EAllText));
        }
        else if (mpCurrentCombat.Class == "Enemy")
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EncounterEnemy", CLocalisationManager.ETextType.EAllText).Replace("%name", CLocalisationManager.GetText(mpCurrentCombat.Name, CLocalisationManager.ETextType.EAllText)));
        }
        else
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EncounterDefault", CLocalisationManager.ETextType.EAllText));
        }
    }
    /// <summary>
    /// A trap avoided by an item names the item, plays its effect and sound, finishes the card and
    /// gives the trap score.
    /// </summary>
    public void TrapSuccess()
    {
        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_TrapAvoidedItem", CLocalisationManager.ETextType.EAllText).Replace("%equipment", CLocalisationManager.GetText(mpTrapItem.mpEquipment.Name, CLocalisationManager.ETextType.EAllText)));
        // Only the generic equipment effect is played here.
        if (mpTrapItem.mpEquipment.EquipmentFX == "FX_Equipment")
        {
            CGameManager.InstantiateEffect("FX_Equipment");
        }
        if (mpTrapItem.mpEquipment.Sound != string.Empty)
        {
            CSoundManager.PlaySFX(mpTrapItem.mpEquipment.Sound);
        }
        // Special case since were not going to flip the card over
        if (GameState == EGameState.GS_Item)
        {
            ReduceTime(1);
            FlipCard();
        }
        // mpTrapItem is cleared after DestroyCombatCard, which does not read it.
        DestroyCombatCard();
        mpTrapItem = null;

        // Update game score
        DeltaScore(CStatsManager.Stats.TrapScore);
    }
    /// <summary>
    /// A failed item attempt on a trap: during GS_Item it costs a time unit and returns to the
    /// pre-action; after a timed roll it starts the next round.
    /// </summary>
    public void TrapFail()
    {
        // The locked door gets its own text for a failed attempt.
        if (mpCurrentCard.Name == "Trap_LockedDoor_Name")
        {
            mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ShootFailShootObject", CLocalisationManager.ETextType.EAllText));
        }
        // Cleared before either branch.
        mpTrapItem = null;
        // Only a direct call during GS_Item takes this branch; a timed roll calls this from
        // GS_AttackRoll.
        if (GameState == EGameState.GS_Item)
        {
            ReduceTime(1);
            GameState = EGameState.GS_PreAction;
        }
        else
        {
            NewCombatRound();
        }
    }

    // DELTA STUFF
    public void DeltaScore(int delta)
    {
        // Every score change goes to both the normal and the hard-mode score.
        GameScore += delta;
        HardScore += delta;
    }
    /// <summary>
    /// Sends damage taken to the achievement tally under the matching stat key; unknown types are
    /// ignored.
    /// </summary>
    private void StatsTakeDamage(string type, int delta)
    {        
        // The default case returns before anything is sent.
        switch (type)
        {
            default:
            {
                return;
            }
            case "Wounds" :
            {
                CAchievementManager.AchievementCallback("stat_damage_wound", delta);
                break;
            }
            case "Radiation" :
            {
                CAchievementManager.AchievementCallback("stat_damage_rads", delta);
                break;
            }
            case "Venom" :
            {
                CAchievementManager.AchievementCallback("stat_damage_venom", delta);
                break;
            }            
        }
    }
    /// <summary>
    /// Sends one kill to the achievement tally for the enemy type, then one to the total.
    /// </summary>
    private void StatsKillEnemy(string type)
    {        
        // Unlisted types return from the default case, so they are not counted in the total
        // either.
        switch (type)
        {
            default:
            {
                return;
            }
            case "Zombie" :
            {
                CAchievementManager.AchievementCallback("stat_kills_zombie", 1);
                break;
            }
            case "ChaosAgent" :
            {
                CAchievementManager.AchievementCallback("stat_kills_agent", 1);
                break;
            }
            case "RatPack" :
            case "ContaminatedRatPack" :
            {
                CAchievementManager.AchievementCallback("stat_kills_rat", 1);
                break;
            }
            case "Mutant" :
            {
                CAchievementManager.AchievementCallback("stat_kills_mutant", 1);
                break;
            }
            case "MeatMachine" :
            {
                CAchievementManager.AchievementCallback("stat_kills_meatmachine", 1);
                break;
            }
            case "Slime" :
            {
                CAchievementManager.AchievementCallback("stat_kills_slime", 1);
                break;
            }
            case "Darkness" :
            {
                CAchievementManager.AchievementCallback("stat_kills_darkness", 1);
                break;
            }
        }
        // Only reached for the listed types.
        CAchievementManager.AchievementCallback("stat_kills_total", 1);
    }
    #endregion
}
