/*
 * Holds the game-wide static state around one CGame session: settings, best scores, tutorial
 * flags, the two house decks with their discards, and the dice, chance and combat tests.
 * Initialise must run once first, because it creates the lists that CreateGame, LoadGame and
 * SaveGame later clear and fill. CreateGame or LoadGame then creates mpGame, and InitialiseGame
 * binds the dice object and message box that visible rolls and announcements need. DoAction turns
 * player choices into CGame state changes, and any exception thrown inside it, including the one
 * ExitGame raises, ends in FinishGame. FinishGame scores the run, records best scores and drops
 * mpGame. Saves and metadata go to PlayerPrefs, under per-slot keys that SaveGame writes and
 * LoadGame reads back in the same layout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public static class CGameManager
{	

	/// <summary>
	/// Parent of the "Dice_Roller_N" children that DiceRoll and EnemyDiceRoll set. It is assigned
	/// only in InitialiseGame, which must therefore come before any roll that shows dice.
	/// </summary>
	private static Transform mpDice;
	/// <summary>
	/// Announcement overlay, bound in InitialiseGame and written by DoAction, EnemyDiceRoll and
	/// HasEscaped.
	/// </summary>
	private static CMessageBoxOverlay mpMessageBox;
    /// <summary>
    /// The running session. It is null between games, set by CreateGame or LoadGame, and set back
    /// to null by FinishGame and QuitGame. Update, InstantiateEffect, AnimationEnd, SetGameState,
    /// GetCards and ExtraWoundsTest check it for null.
    /// </summary>
    public static CGame mpGame;
    public static string mpTime;
    public static string LastMusic;
    /// <summary>
    /// Difficulty handed to CGame.CreateGame for a new game. LoadGame overwrites it with the saved
    /// difficulty.
    /// </summary>
    public static EGameDifficulty meGameDifficulty = EGameDifficulty.GD_Easy;

    /// <summary>
    /// Filled by HouseDecksCreate. When deck 1 is the deck in play, it receives the cards dealt
    /// beyond the last 53.
    /// </summary>
    public static List<StatsCardBase> mHouseDeck1;
    public static List<StatsCardBase> mHouseDeck2;
    /// <summary>
    /// Discards that SaveGame writes out and LoadGame rebuilds. CreateGame and LoadGame empty them
    /// first, so no cards carry over from an earlier game.
    /// </summary>
    public static List<StatsCardBase> mHouseDeckDiscard1;
    public static List<StatsCardBase> mHouseDeckDiscard2;
	public static List<StatsCardBase> mDestroyedCards;

    /// <summary>
    /// Emptied whenever a session ends, in both FinishGame and QuitGame.
    /// </summary>
    public static List<Transform> DiceRolled;

    /// <summary>
    /// Snapshot that SaveGame writes. SetSaveState must fill it before SaveGame runs. LoadGame also
    /// rebuilds it from PlayerPrefs before handing it to CGame.LoadGame.
    /// </summary>
    private static PlayerStats mpSaveStats;
	
    /// <summary>
    /// When false, rolls still set the dice faces, but without the animated flag and with a 0.5
    /// timer instead of mfTimerMax.
    /// </summary>
    public static bool mbDiceEnabled = true;
    public static bool mbReplayTutorial = true;
	public static bool mbSaveDataAvailable = false;
	public static bool mbNewEquipment = true;
	public static bool mbLoadGame = false;

	/// <summary>
	/// Several strings appear more than once, so anything that picks an entry by index depends on
	/// this exact order and length.
	/// </summary>
	public static string[] mActionNameLookup = new string[]
	{
		"PlayerAction_Shoot",
		"PlayerAction_HtH",
		"PlayerAction_MeleeTool",
		"PlayerAction_LuckyShot",
		"PlayerAction_TrapTool",
		"PlayerAction_UseItem",
		"PlayerAction_UseItem",
		"PlayerAction_TakeItem",
		"PlayerAction_TakeClip",
		"PlayerAction_TakeRefill",
		"PlayerAction_TakeClip",
		"PlayerAction_TakeRefill",
		"PlayerAction_EndTurn",
		"PlayerAction_Escape",
		"PlayerAction_Hide",
		"PlayerAction_Climb",
		"PlayerAction_Continue",
		"PlayerAction_Retrace",
		"PlayerAction_Roll",
		"PlayerAction_Roll",
		"PlayerAction_Next",
		"PlayerAction_Roll",
		"PlayerAction_Next",
		"PlayerAction_Roll",
		"PlayerAction_UseItem",
		"PlayerAction_Reload",
		"PlayerAction_Wait",
		"PlayerAction_EndTurn",
		"PlayerAction_Bypass",
		"PlayerAction_Roll",
		"PlayerAction_Confirm",
		"Equipment_XML_1",
		"PlayerAction_Equipment",
		"PlayerAction_Finish",
		"PlayerAction_Accept",
		"PlayerAction_EscapeBuilding",
		"PlayerAction_Accept",
		"PlayerAction_Equipment"
	};

	/// <summary>
	/// One completion flag per tutorial, indexed by the ETutorial value cast to int. Initialise
	/// creates 13 entries, so an ETutorial value of 13 or more would index past the end.
	/// </summary>
	public static List<bool> mTutorials;
	/// <summary>
	/// Number string of the tutorial box currently shown, or null when none is shown.
	/// ShowTutorialBox uses it to find the box to hide.
	/// </summary>
	public static string mpTutorial;

	/// <summary>
	/// Best score per difficulty, raised by FinishGame and persisted by SaveMetaData and
	/// LoadMetaData. mnHardScore is the one used for GD_Classic.
	/// </summary>
	public static int mnEasyScore;
	public static int mnMediumScore;
	public static int mnHardScore;
	/// <summary>
	/// Slot id of the most recent save, or -1 when none has been made. It is persisted under
	/// "LatestSave".
	/// </summary>
	public static int mnLatestSave;

	/// <summary>
	/// True once any slot id has been recorded, because -1 is the value meaning no save.
	/// </summary>
	public static bool SavedDataAvailable {
		get { return mnLatestSave != -1; }
	}

	/// <summary>
	/// Reads metadata before building the lists, so the best scores and latest slot are known
	/// straight away. Calling it again replaces every list and resets all tutorial flags to false.
	/// </summary>
	public static void Initialise()
    {
        LoadMetaData();

        mHouseDeck1 = new List<StatsCardBase>();
        mHouseDeck2 = new List<StatsCardBase>();

        mHouseDeckDiscard1 = new List<StatsCardBase>();
        mHouseDeckDiscard2 = new List<StatsCardBase>();

		mDestroyedCards = new List<StatsCardBase>();

        // Must match the count used in ResetTutorials, which rewrites indices 0 to 12 of this
        // list.
        int tutorialNumber = 13;
        mTutorials = new List<bool>();

        for (int i = 0; i < tutorialNumber; i++)
        {
            mTutorials.Add(false);
        }

        DiceRolled = new List<Transform>();

		// Reads the same key that LoadMetaData just loaded into mnLatestSave, so at start-up this
		// flag agrees with SavedDataAvailable.
		mbSaveDataAvailable = PlayerPrefs.GetInt("LatestSave", -1) != -1;
    }

    /// <summary>
    /// Forwards to the session only while one exists; between games it does nothing.
    /// </summary>
    public static void Update()
    {
        if(mpGame != null)
        {
            mpGame.Update();
        }
    }

    /// <summary>
    /// Needs mpGame to exist already, from CreateGame or LoadGame. The mbLoadGame value passed on
    /// is false after CreateGame and true after LoadGame.
    /// </summary>
    public static void InitialiseGame()
    {
        mpDice = GameObject.Find("Object_DiceRoll").transform;
        mpGame.InitialiseGame(mbLoadGame);
        mpMessageBox = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
    }

    /// <summary>
    /// Starts a new session. The discards are emptied first, and the house decks are built only
    /// after the new CGame has been set up for the chosen difficulty.
    /// </summary>
    public static void CreateGame()
    {
		mbLoadGame = false;

		mHouseDeckDiscard1.Clear();
		mHouseDeckDiscard2.Clear();

		mpGame = new CGame();
        mpGame.CreateGame(meGameDifficulty, mbNewEquipment);

		// No start card is given and the first-deck split is used. Deck 1 gets the cards beyond
		// the last 53, and deck 2 gets those 53 plus the kept-back card.
		HouseDecksCreate(CStatsManager.AllHouseCards);
    }

    /// <summary>
    /// Turns a value string into a number. A string with no 'd' is read whole by int.Parse.
    /// Otherwise the string is taken apart in order: an optional "R x" prefix sets numRolls, the
    /// text before 'd' sets numDice (1 when empty), an optional "+E" suffix sets extraAmount, and
    /// what remains is the die size. Example "3x2d6+1": numRolls 3, numDice 2, extraAmount 1,
    /// diceSize 6. DiceRoll then keeps the best of three 2d6 sums and adds 1.
    /// </summary>
    public static int GetValue(string valueString, bool rollDice = false)
    {
        // An empty string counts as zero.
        if (valueString == string.Empty)
        {
            return 0;
        }

        string valueChange = valueString;
        string[] xSplit;
        string[] diceSplit;
        string[] valueSplit;

        int numRolls = 1;
        int numDice = 1;
        int diceSize = 6;
        int extraAmount = 0;

        diceSplit = valueChange.Split('d');

        // A single piece means there was no 'd', so the whole string must be an integer; for
        // example "4" gives 4.
        if (diceSplit.Length == 1)
        {
            return int.Parse(valueChange);
        }
        else
        {
            // The roll-count prefix is stripped first, so the second 'd' split only sees "NdS+E".
            xSplit = valueChange.Split('x');

            if (xSplit.Length > 1)
            {
                valueChange = xSplit[1];
                numRolls = int.Parse(xSplit[0]);
            }

            diceSplit = valueChange.Split('d');

            if (diceSplit.Length > 1)
            {
                valueChange = diceSplit[1];
                // "d6" leaves the left part empty, so numDice keeps its default of 1.
                if (diceSplit[0] != string.Empty)
                    numDice = int.Parse(diceSplit[0]);
            }

            valueSplit = valueChange.Split('+');
            if (valueSplit.Length > 1)
            {
                valueChange = valueSplit[0];
                extraAmount = int.Parse(valueSplit[1]);
            }

            // What is left after removing the roll count, dice count and bonus is the die size,
            // e.g. "6" from "2d6+1".
            diceSize = int.Parse(valueChange);

            return DiceRoll(numRolls, numDice, diceSize, extraAmount, rollDice);
        }
    }

	/// <summary>
	/// Rolls the dice part of an "NdS[+E]:T" string once and succeeds when the total reaches T.
	/// Parts that fail to parse fall back: N to 1, S to 6, E to 0 and T to 0. Example "2d6+1:8":
	/// numDice 2, dieSize 6, extra 1, target 8. A 2d6 sum of 7 gives 8 and passes, while a sum of 6
	/// gives 7 and fails. The string must contain both ':' and 'd', because the pieces after them
	/// are indexed directly.
	/// </summary>
	public static bool TestChance(string chanceString, bool rollDice = false)
	{
		// An empty chance string always passes without rolling.
		if (chanceString == string.Empty)
		{
			return true;
		}

		var splitChance = chanceString.Split(':');
		string[] dieSplits = null;
		string[] extraSplit = null;

		int numDice = 0;
		int dieSize = 0;
		int extra = 0;
		int target = 0;

		if (!int.TryParse(splitChance[1], out target))
		{
			target = 0;
		}

		dieSplits = splitChance[0].Split('d');

		// "d6:4" leaves the count empty, TryParse rejects it, and one die is rolled.
		if (!int.TryParse(dieSplits[0], out numDice))
		{
			numDice = 1;
		}

		// The bonus is split off before the size is parsed. Parsed whole, "6+1" would fail
		// TryParse and fall back to a d6 with no bonus.
		if (dieSplits[1].Contains("+"))
		{
			extraSplit = dieSplits[1].Split('+');

			if (!int.TryParse(extraSplit[0], out dieSize))
			{
				dieSize = 6;
			}

			if (!int.TryParse(extraSplit[1], out extra))
			{
				extra = 0;
			}
		}
		else if (!int.TryParse(dieSplits[1], out dieSize))
		{
			dieSize = 6;
		}

		// Always a single roll. rollDice only decides whether the faces are shown on the dice.
		int result = DiceRoll(1, numDice, dieSize, extra, rollDice);

		if (result >= target)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Returns the next numCards cards from the front of the current deck. If the current deck is
	/// too short on the first deck, the result is topped up from the front of mlOtherDeck. If it is
	/// too short on the second deck, the current deck is returned as it stands, holding fewer than
	/// numCards. Example, first deck, 3 cards left and 5 asked: all 3 plus the first 2 of
	/// mlOtherDeck.
	/// </summary>
	public static List<StatsCardBase> GetHouseCards(int numCards)
    {
        List<StatsCardBase> lReturnCards;

        if (numCards > mpGame.mlCurrentDeck.Count)
        {
            if (mpGame.mpPlayer.mbSecondDeck)
            {
                // This branch returns the deck list itself, not a copy, so changing the result
                // changes mpGame.mlCurrentDeck.
                lReturnCards = mpGame.mlCurrentDeck;
            }
            else
            {
                lReturnCards = new List<StatsCardBase>();
                lReturnCards.AddRange(mpGame.mlCurrentDeck);
                numCards -= mpGame.mlCurrentDeck.Count;
                // GetRange throws if mlOtherDeck holds fewer cards than the remaining count.
                lReturnCards.AddRange(mpGame.mlOtherDeck.GetRange(0, numCards));
            }
        }
        else
        {
            // GetRange copies the entries into a new list, so the deck itself is left unchanged.
            lReturnCards = mpGame.mlCurrentDeck.GetRange(0, numCards);
        }

        return lReturnCards;
    }

    /// <summary>
    /// Removes, in place, every card that has at least one effect whose IType equals effectType,
    /// and returns the same list. A null list gives null.
    /// </summary>
    public static List<WeaponInfo> RemoveCardsWithEffect(List<WeaponInfo> lCards, string effectType)
    {
		if (lCards == null) return null;

        for (int i = 0; i < lCards.Count; i++)
        {
            foreach (CardEffect ce in lCards[i].mpEquipment.CardEffects)
            {
                if (ce.IType == effectType)
                {
                    lCards.RemoveAt(i);
                    // Stepping back makes the loop check the card that shifted into slot i. The
                    // break leaves the effect loop because that card is already gone.
                    i--;
                    break;
                }
            }
        }
        return lCards;
    }

	/// <summary>
	/// Collects usable "Item" cards that have an effect valid at the current time of day, with a
	/// back listing "All" or houseCardType.
	/// </summary>
	public static List<WeaponInfo> GetCardsFromBack(string type, string houseCardType)
	{
		List<WeaponInfo> lCards = new List<WeaponInfo>();

		foreach (WeaponInfo wi in mpGame.Equipment)
		{
			// && binds tighter than ||. A card is skipped if it has limited uses with none left,
			// or if it is disabled for some rounds. Example: Uses 3 with mnWeaponUses 0 is
			// skipped; a card with Uses 0 is never skipped for uses.
			if (wi.mpEquipment.Uses > 0 && wi.mnWeaponUses <= 0 || wi.mnRoundsDisabled > 0)
			{
				continue;
			}

			if (wi.mpEquipment.CardTypes.Find(t => t == "Item") != null)
			{
				// With no house type, the first usable item is added and the break leaves the
				// equipment loop, so the result holds at most that one card.
				if (houseCardType == string.Empty)
				{
					lCards.Add(wi);
					break;
				}

				bool bValid = false;
				foreach (CardEffect ce in wi.mpEquipment.CardEffects)
				{
					if (IsValidEffectTime(ce))
					{
						foreach (ImpactTime it in ce.IBacks)
						{
							if (it.Type == "All" || it.Type == houseCardType)
							{
								bValid = true;
								lCards.Add(wi);
								break;
							}
						}
					}

					// Once a card has been added, its remaining effects are not scanned, so it
					// cannot be added twice.
					if (bValid)
					{
						break;
					}
				}
			}
		}

		return lCards;
	}

	/// <summary>
	/// Lists usable equipment whose CardTypes include type, then filters by type. Melee and Clear
	/// take every such card. Item, TrapTool and MeleeTool take every card when houseCardType is
	/// empty, and otherwise only cards with an effect that IsValidEffect accepts for that house
	/// type. Passive matches against the current house card. Ranged keeps weapons with a hit value
	/// above zero for houseCardType. Any other type yields nothing, and the list is empty when no
	/// game is running.
	/// </summary>
	public static List<WeaponInfo> GetCards(string type, string houseCardType = "", string ability = "", bool ignoreDynamics = false)
    {
        List<WeaponInfo> lCards = new List<WeaponInfo>();

        if (mpGame != null)
        {
            foreach (WeaponInfo wi in mpGame.Equipment)
            {
                // Same usability rule as GetCardsFromBack: exhausted limited-use cards and cards
                // disabled for some rounds are left out.
                if (wi.mpEquipment.Uses > 0 && wi.mnWeaponUses <= 0 || wi.mnRoundsDisabled > 0)
                {
                    continue;
                }

                if (wi.mpEquipment.CardTypes.Find(t => t == type) != null)
                {
                    bool bValid = false;

                    switch (type)
                    {
                        case "Item":
                            if (houseCardType == string.Empty)
                            {
                                lCards.Add(wi);
                            }
                            else
                            {
                                foreach (CardEffect ce in wi.mpEquipment.CardEffects)
                                {
                                    // When an ability is given, effects of any other ability are
                                    // passed over before the time and house checks.
                                    if (ability != string.Empty && ability != ce.IAbility)
                                    {
                                        continue;
                                    }

                                    if (IsValidEffectTime(ce) && IsValidEffect(ce, houseCardType, string.Empty, string.Empty, ability))
                                    {
                                        bValid = true;
                                        lCards.Add(wi);
                                        break;
                                    }

                                    if (bValid)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case "TrapTool":
                            if (houseCardType == string.Empty)
                            {
                                lCards.Add(wi);
                            }
                            else
                            {
                                foreach (CardEffect ce in wi.mpEquipment.CardEffects)
                                {
                                    if (IsValidEffect(ce, houseCardType))
                                    {
                                        bValid = true;
                                        lCards.Add(wi);
                                        break;
                                    }

                                    if (bValid)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case "MeleeTool":
                            if (houseCardType == string.Empty)
                            {
                                lCards.Add(wi);
                            }
                            else
                            {
                                foreach (CardEffect ce in wi.mpEquipment.CardEffects)
                                {
                                    if (IsValidEffect(ce, houseCardType))
                                    {
                                        bValid = true;
                                        lCards.Add(wi);
                                        break;
                                    }

                                    if (bValid)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case "Melee":
                            lCards.Add(wi);
                            break;
                        case "Clear":
                            lCards.Add(wi);
                            break;
                        case "Passive":
                            if (houseCardType == string.Empty)
                            {
                                lCards.Add(wi);
                            }
                            else
                            {
                                foreach (CardEffect ce in wi.mpEquipment.CardEffects)
                                {
                                    // houseCardType only decides whether filtering happens. The
                                    // match itself uses the current house card's Type with ability
                                    // "Passive", so mpHouseCard must be set.
                                    if (IsValidEffect(ce, mpGame.mpHouseCard.mpStatsCard.Type, String.Empty, String.Empty, "Passive"))
                                    {
                                        bValid = true;
                                        lCards.Add(wi);
                                        break;
                                    }

                                    if (bValid)
                                    {
                                        break;
                                    }
                                }
                            }
                            break;
                        case "Ranged":
                            // The card is cast to StatsWeapon, so every card typed "Ranged" must
                            // be one. An empty or unknown houseCardType gives a hit value of 0, so
                            // no weapon is listed.
                            if (GetHitValueFromType(houseCardType, (StatsWeapon)wi.mpEquipment) > 0)
                            {
                                lCards.Add(wi);
                            }
                            break;
                    }
                }
            }
        }

		return lCards;
	}

	/// <summary>
	/// Gives the weapon's hit value against an enemy type. Both rat types share HitRat. Unknown
	/// types are logged and give 0, which GetCards treats as unable to hit.
	/// </summary>
	public static int GetHitValueFromType(string monsterType, StatsWeapon weapon)
	{
		switch (monsterType)
		{
			case "ChaosAgent":
				return weapon.HitChaosAgent;
			case "Darkness":
				return weapon.HitDarkness;
			case "Door":
				return weapon.HitDoor;
			case "MeatMachine":
				return weapon.HitMeatMachine;
			case "Mutant":
				return weapon.HitMutant;
			case "RatPack":
			case "ContaminatedRatPack":
				return weapon.HitRat;
			case "Slime":
				return weapon.HitSlime;
			case "Zombie":
				return weapon.HitZombie;
			default:
				Debug.Log("Monster Not Found " + monsterType);
				return 0;
		}
	}

	
	/// <summary>
	/// Stores the exit type and then throws, unwinding the current call chain. Inside DoAction, the
	/// catch turns this into FinishGame. The assignment must come first, because FinishGame reads
	/// mExitType.
	/// </summary>
	public static void ExitGame(string exitType)
	{
		mExitType = exitType;
		throw new GameEndException();
	}

	/// <summary>
	/// Read by FinishGame to choose the end text and to decide whether a win achievement is
	/// granted.
	/// </summary>
	public static string mExitType;

    /// <summary>
    /// Scores and closes the session. Remaining time counts only once the player is on the second
    /// deck. Each lost wound and each radiation point costs WoundMultiplier, and each poison point
    /// costs VenomMultiplier. Example on the first deck with WoundsMax 10, Wounds 7, Poison 1,
    /// Radiation 0, WoundMultiplier 5 and VenomMultiplier 3: resultScore = -15 - 3 = -18.
    /// </summary>
    public static void FinishGame()
    {
		string endType = mExitType;

		PlayerStats stats = mpGame.mpPlayer;

		int resultScore = 0;

		if (stats.mbSecondDeck)
		{
			resultScore += mpGame.GameTime * CStatsManager.Stats.TimeMultiplier;
		}

		resultScore -= (stats.mnWoundsMax - stats.mnWounds) * CStatsManager.Stats.WoundMultiplier;
		resultScore -= stats.mnPoison * CStatsManager.Stats.VenomMultiplier;
		resultScore -= stats.mnRadiation * CStatsManager.Stats.WoundMultiplier;

		mpGame.GameScore += resultScore;

		// HardScore receives the same adjustment; only GameScore is used for the bests, the
		// leaderboard and the end screen below.
		mpGame.HardScore += resultScore;

		int fullScore = mpGame.GameScore;

		string achievement = string.Empty;
		// A best score is replaced only when beaten. A win achievement needs the "EndGame_Win"
		// exit type. GD_Classic counts as the hard tier.
		switch(mpGame.mpPlayer.meDifficulty)
		{
			case EGameDifficulty.GD_Easy:
				if (endType == "EndGame_Win")
				{
					achievement = "ACHIEVEMENT_WIN_EASY";
				}
				if (fullScore > mnEasyScore)
				{
					mnEasyScore = fullScore;
				}
				break;

			case EGameDifficulty.GD_Medium:
				if (endType == "EndGame_Win")
				{
					achievement = "ACHIEVEMENT_WIN_MEDIUM";
				}
				if (fullScore > mnMediumScore)
				{
					mnMediumScore = fullScore;
				}
				break;

			case EGameDifficulty.GD_Classic:
				if (endType == "EndGame_Win")
				{
					achievement = "ACHIEVEMENT_WIN_HARD";
				}
				if (fullScore > mnHardScore)
				{
					mnHardScore = fullScore;
				}
				break;
		}

		if (achievement != string.Empty)
		{
			CAchievementManager.AchievementCallback(achievement, 1);
		}

		// The difficulty enum's name is used as the board key, so renaming an enum value changes
		// which board the score goes to.
		CLeaderManager.AddScore(mpGame.mpPlayer.meDifficulty.ToString(), mpGame.GameScore);
		// Persists the best scores just updated, together with the latest slot id.
		SaveMetaData();

		CSoundManager.StopMusicAll();
		CUIManager.SetActiveScreen("EndGame", 0.1f, 0.1f, false, true);
	    // The end screen reads GameScore before ClearGameplay runs and mpGame is dropped.
	    CUIManager.GetScreen("EndGame").GetComponent<CEndScreen>().SetEndText(endType, mpGame.GameScore);
	    mpGame.ClearGameplay();
        mpGame = null;
        DiceRolled.Clear();
    }

    /// <summary>
    /// Ends the session with no scoring and no metadata save, then returns to the menu scene.
    /// </summary>
    public static void QuitGame()
    {
		mpGame.ClearGameplay();
        mpGame = null;
        DiceRolled.Clear();

		CSceneManager.EnterMenuScene(true);
    }

    /// <summary>
    /// A timeScale of 0 stops Unity's scaled time, so time-driven updates halt; 1 restores normal
    /// speed.
    /// </summary>
    public static void SetPaused(bool isPaused)
    {
        if (isPaused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Deals pCards into the two house decks in random order and leaves pCards empty. The card
    /// "Darkness01" is held back first and later placed inside deck 2. On the first deck, drawn
    /// cards go to deck 1 while more than 53 remain, so deck 2 ends with the last 53; for example,
    /// 100 cards split 47 and 53. With secondDeck, every card goes to deck 2. pStartCard, when
    /// given, is put at index 0 of the deck in play.
    /// </summary>
    public static void HouseDecksCreate(List<StatsCardBase> pCards, StatsCardBase pStartCard = null, bool secondDeck = false)
	{
        mHouseDeck1.Clear();
        mHouseDeck2.Clear();

	    // Find returns null when the card is absent. Remove(null) then removes nothing and the
	    // keeper step below is skipped.
	    StatsCardBase keeper = pCards.Find(c => c.Identifier == "Darkness01");
		
		pCards.Remove(keeper);

		int cardIndex;

	    if (secondDeck)
	    {
		    while (pCards.Count > 0)
		    {
			    // Unity's int Random.Range excludes its upper bound, so the index always falls
			    // inside pCards.
			    cardIndex = Random.Range(0, pCards.Count);
			    mHouseDeck2.Add(pCards[cardIndex]);
			    pCards.RemoveAt(cardIndex);
		    }
		    if (pStartCard != null)
		    {
			    mHouseDeck2.Insert(0, pStartCard);
		    }
	    }
	    else
	    {
		    while (pCards.Count > 0)
		    {
			    cardIndex = Random.Range(0, pCards.Count);

			    // The count is checked before removal, so draws made while 54 or more cards remain
			    // go to deck 1.
			    if (pCards.Count > 53)
			    {
				    mHouseDeck1.Add(pCards[cardIndex]);
			    }
			    else
			    {
				    mHouseDeck2.Add(pCards[cardIndex]);
			    }

			    pCards.RemoveAt(cardIndex);
		    }
		    if (pStartCard != null)
		    {
			    mHouseDeck1.Insert(0, pStartCard);
		    }
	    }

		if (keeper != null)
		{
			// With fewer than two cards there is no inner position, so the keeper is appended.
			if (mHouseDeck2.Count < 2)
			{
				mHouseDeck2.Add(keeper);
			}
			else
			{
				// NGUITools.RandomRange includes both ends, giving a position from 1 to Count-1.
				// The keeper is therefore never the first or last card of deck 2, and with two
				// cards it goes between them.
				mHouseDeck2.Insert(NGUITools.RandomRange(1, mHouseDeck2.Count - 1), keeper);
			}
		}
    }

    /// <summary>
    /// Shuffles by drawing random cards from a copy back into the same list object, so other
    /// references to it see the new order. An empty deck stays empty.
    /// </summary>
    public static void HouseDeckReshuffle(ref List<StatsCardBase> currentDeck)
    {
        List<StatsCardBase> tmpCards = new List<StatsCardBase>(currentDeck);
        currentDeck.Clear();

        while (tmpCards.Count > 0)
        {
            int cardIndex = Random.Range(0, tmpCards.Count);
            currentDeck.Add(tmpCards[cardIndex]);
            tmpCards.RemoveAt(cardIndex);
        }
    }

    /// <summary>
    /// Appends the cards as given, without a duplicate check, and needs a running game.
    /// </summary>
    public static void AddEquipment(List<WeaponInfo> equipmentCards)
    {
        mpGame.Equipment.AddRange(equipmentCards);
    }

    /// <summary>
    /// Applies one player action, mostly by setting GameState for CGame to act on. Climbing,
    /// leaving the building, waiting, ending a turn, opening equipment or selection screens, and
    /// confirming a tutorial do more work here. Any exception inside, including the one ExitGame
    /// throws, is caught and ends the game through FinishGame.
    /// </summary>
    public static void DoAction(EActionType eAction)
    {
        try
        {
            switch (eAction)
            {
                case EActionType.AT_Melee:
                    mpGame.GameState = EGameState.GS_Melee;
                    break;
                case EActionType.AT_Ranged:
                    mpGame.GameState = EGameState.GS_Ranged;
                    break;
                case EActionType.AT_Lucky:
                    mpGame.GameState = EGameState.GS_LuckyShot;
                    break;
                case EActionType.AT_TrapTool:
                    mpGame.GameState = EGameState.GS_TrapTool;
                    break;
                case EActionType.AT_MeleeTool:
                    mpGame.GameState = EGameState.GS_MeleeTool;
                    break;
                case EActionType.AT_Item:
                    mpGame.GameState = EGameState.GS_Item;
                    break;
                case EActionType.AT_CATS:
					// Only the target state changes; the current state stays as it is.
					mpGame.meTargetState = EGameState.GS_EndCard;
                    break;
                case EActionType.AT_Escape:
                    mpGame.GameState = EGameState.GS_Escape;
                    break;
                case EActionType.AT_Hide:
                    mpGame.GameState = EGameState.GS_Hide;
                    break;
                case EActionType.AT_Climb:
                    // The announcement depends on whether the current house card has a name.
                    if (mpGame.mpHouseCard.mpStatsCard.Name == string.Empty)
                    {
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ClimbingUse", CLocalisationManager.ETextType.EAllText), string.Empty, string.Empty);
                    }
                    else
                    {
						mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_ClimbingUseGeneral", CLocalisationManager.ETextType.EAllText), string.Empty, string.Empty);
					}

                    // In the pre-action state, the card is flipped and the bypass count reset
                    // before the combat card is destroyed.
                    if (mpGame.GameState == EGameState.GS_PreAction)
                    {
                        mpGame.FlipCard();
                        mpGame.BypassRounds = 0;
                    }

                    mpGame.DestroyCombatCard();
                    break;
                case EActionType.AT_Continue:
                case EActionType.AT_Retrace:
                    mpGame.ContinueCard();
                    break;
                case EActionType.AT_ExitBuilding:
	                // An equipment card carrying an "AutoExit" effect skips the exit countdown.
	                WeaponInfo escapeCard = mpGame.Equipment.Find(e => e.mpEquipment.CardEffects.Find(f => f.IType == "AutoExit") != null);

                    if (escapeCard == null)
                    {
                        // 2d6 gives 2 to 12, so ExitRounds starts between 1 and 11, and the
                        // message shows ExitRounds + 1. Example: a 2d6 of 7 sets ExitRounds to 6
                        // and shows 7; seven AT_EndTurn calls bring it to -1 and leave the
                        // building.
                        mpGame.ExitRounds = GetValue("2d6") - 1;
                        mpGame.DestroyCurrentCard();
                        mpGame.ResetAllDice();
                        mpGame.GameState = EGameState.GS_SetCard;
                        mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeBuildingStart", CLocalisationManager.ETextType.EAllText).Replace("%cards", (mpGame.ExitRounds + 1).ToString()), string.Empty, string.Empty);
                    }
                    else
                    {
                        // Starting at 0, the AT_EndTurn below takes it to -1, so the building is
                        // left at once.
                        mpGame.ExitRounds = 0;
                        DoAction(EActionType.AT_EndTurn);
                    }
                    break;
                case EActionType.AT_StartReflex:
                    mpGame.GameState = EGameState.GS_AttackReflex;
                    break;
                case EActionType.AT_StartMarksman:
                case EActionType.AT_AutoMarksman:
                    mpGame.GameState = EGameState.GS_AttackMarksman;
                    break;
                case EActionType.AT_StartLucky:
                    mpGame.GameState = EGameState.GS_AttackLucky;
                    break;
                case EActionType.AT_StartMelee:
                case EActionType.AT_AutoMelee:
                    mpGame.GameState = EGameState.GS_AttackMelee;
                    break;
                case EActionType.AT_Wait:
                    mpGame.ReduceTime(1);
                    if (mpGame != null)
                    {
                        if (mpGame.WanderingZombie())
                        {
                            // A wandering zombie opens ranged attacks and moves play to the
                            // response state; otherwise the action buttons are refreshed.
                            mpGame.mbRangedAvailable = true;
                            mpGame.AddWanderingZombie();
                            mpGame.GameState = EGameState.GS_Responce;
                        }
	                    else
	                    {
		                    mpGame.SetActionButtons();
	                    }
	                }
                    break;
                case EActionType.AT_DumpItem:
                    mpGame.GameState = EGameState.GS_DumpItem;
                    break;
                case EActionType.AT_DumpRefil:
                    mpGame.GameState = EGameState.GS_DumpRefil;
                    break;
				case EActionType.AT_ExitClip:
					mpGame.GameState = EGameState.GS_ExitSpare;
					break;
				case EActionType.AT_ExitRefill:
					mpGame.GameState = EGameState.GS_ExitRefill;
					break;
				case EActionType.AT_DumpClip:
                    mpGame.GameState = EGameState.GS_DumpSpare;
                    break;
                case EActionType.AT_ReloadWeapon:
                    mpGame.GameState = EGameState.GS_RestReload;
                    break;
                case EActionType.AT_ClearItem:
                    CEquipmentSelectionScreen eqss = CUIManager.GetScreen("EquipmentSelection").GetComponent<CEquipmentSelectionScreen>();
                    eqss.SetOptions(false, true, true, true, false, EGameState.GS_EndCard);
                    // GetCards("Clear") returns every usable equipment card that lists the "Clear"
                    // type.
                    eqss.CardSelect(GetCards("Clear", string.Empty));
                    eqss.TextInfo = CLocalisationManager.GetText("EquipmentSelect_CATS", CLocalisationManager.ETextType.EAllText);
                    CUIManager.SetActiveScreen("EquipmentSelection");
                    break;
                case EActionType.AT_EndTurn:
                    mpGame.DestroyCurrentCard();
                    mpGame.ResetAllDice();

                    // -1 means no exit is under way; 0 or more counts the turns still to play
                    // before leaving.
                    if (mpGame.ExitRounds >= 0)
                    {
                        mpGame.ExitRounds--;
                        if (mpGame.ExitRounds < 0)
                        {
	                        mpGame.BypassRounds = 0;
							mpGame.ExitRounds = -1;
                            mpGame.SetCard();
                            int wounds = DiceRoll(1, 1, 6, 0);
                            // Leaving restores 1d6 wounds, costs 2 to 12 time ticks (1 to 6
                            // hours) in steps of 2, and grants 0 to 5 equipment points.
                            int equip = DiceRoll(1, 1, 6, 0) - 1;
                            int timeLost = DiceRoll(1, 1, 6, 0);

                            mpGame.Wounds += wounds;
                            mpGame.EquipmentPoints += equip;

                            // The laser lance is added if the player lacks it, and otherwise its
                            // uses are refilled to the card's full Uses.
                            WeaponInfo llance = mpGame.Equipment.Find(e => e.mpEquipment.Name == "Item_LaserLance_Name");

                            if (llance == null)
                            {
                                StatsEquipmentBase loadEquip = CStatsManager.GetEquipment.Find(e => e.Name == "Item_LaserLance_Name");
                                WeaponInfo loadWeap = new WeaponInfo(loadEquip);
                                mpGame.Equipment.Add(loadWeap);
                            }
                            else
                            {
                                llance.mnWeaponUses = llance.mpEquipment.Uses;
                            }

                            CEquipmentScreen escp = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                            escp.ClearSelection();

							string equipMsg = CLocalisationManager.GetText("Announcement_EscapeBuildingEnd", CLocalisationManager.ETextType.EAllText);
                            equipMsg = equipMsg.Replace("%wounds", wounds.ToString());
                            equipMsg = equipMsg.Replace("%points", equip.ToString());
                            equipMsg = equipMsg.Replace("%minutes", timeLost.ToString());

                            CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>().SetText(equipMsg, string.Empty, string.Empty);
                            mpGame.GameState = EGameState.GS_ExitBuilding;
                            // Through ReduceTime, so that music bands and nightfall are met on the way out.
                            mpGame.ReduceTime(timeLost * 2);

                            // Discards go back into the current deck and are shuffled in; the
                            // discard list is emptied only after that.
                            mpGame.mlCurrentDeck.AddRange(mpGame.mlCurrentDiscard);

                            HouseDeckReshuffle(ref mpGame.mlCurrentDeck);

                            mpGame.mlCurrentDiscard.Clear();
                        }
                        else
                        {
                            mpGame.GameState = EGameState.GS_SetCard;
                        }
                    }
                    else
                    {
                        mpGame.GameState = EGameState.GS_SetCard;
                    }
                    break;
                case EActionType.AT_Bypass:
                    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_BypassCard", CLocalisationManager.ETextType.EAllText), string.Empty, string.Empty);
                    mpGame.FlipCard();
                    mpGame.GameState = EGameState.GS_EndCard;
                    break;
                case EActionType.AT_StatRoll:
                    mpGame.GameState = EGameState.GS_StatRolls;
                    break;
                case EActionType.AT_RollEnd:
                    mpGame.GameState = EGameState.GS_StatStart;
                    break;
                case EActionType.AT_StatEquipment:
                case EActionType.AT_GameEquipment:
                    // Both equipment actions share the screen setup. They differ in the state set
                    // first and in the options given to the screen.
                    if (eAction == EActionType.AT_StatEquipment)
                    {
                        mpGame.GameState = EGameState.GS_InitEnd;

                    }
                    else
                    {
                        mpGame.GameState = EGameState.GS_EnterBuilding;
                    }

                    CEquipmentScreen seqp = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
                    List<string> codes = new List<string>();
                    codes.Add("H");
					codes.Add("G");
					codes.Add("W");
					codes.Add("D");
					codes.Add("C");
					codes.Add("S");

                    // The screen is made active before its allowed codes and options are set.
                    CUIManager.SetActiveScreen("Equipment");

                    seqp.SetAllowedCodes(codes, true);

                    if (eAction == EActionType.AT_StatEquipment)
                    {
                        seqp.SetOptions(false, true, false, EGameState.GS_None);
                    }
                    else
                    {
                        seqp.SetOptions(false, true, true, EGameState.GS_EnterBuilding);
                    }
                    seqp.ConfirmEnable = true;
                    seqp.BackEnable = false;
                    seqp.RequireSelection = false;
                    break;
                case EActionType.AT_InitEnd:
                    mpGame.GameState = EGameState.GS_TutorialInit;
                    break;
                case EActionType.AT_TutorialConfirm:

                    CMessageBoxOverlay pMsgOverlay = CUIManager.GetOverlay("MessageBox").GetComponent<CMessageBoxOverlay>();
                    pMsgOverlay.SetHighlightState(false);

                    // Hides the open tutorial box; the state stored in meTargetState is then
                    // restored.
                    ShowTutorialBox(null, true);
                    // The equipment button's glow is switched off once tutorial T_Start4 is
                    // complete.
                    if (GetTutorialComplete(ETutorial.T_Start4))
                    {
                        mpGame.mpUIScreen.transform.FindChild("GUILayer/Anchor - TopRight/Button_Equipment/Glow").gameObject.SetActive(false);
                    }
                    if (mpGame.mpCurrentCombat != null)
                    {
                        mpGame.SetCardMessage();
                    }
                    mpGame.GameState = mpGame.meTargetState;
                    break;
                case EActionType.AT_SelectEnemy:
                    mpGame.ResetAllDice();

                    // A single enemy is chosen at once. With several, the card select screen opens
                    // and GS_Responce is stored as the target state.
                    if (mpGame.mlCurrentCombat.Count == 1)
                    {
                        mpGame.mpCurrentCombat = mpGame.mlCurrentCombat[0];
                        mpGame.meGameState = EGameState.GS_SelectEnemy;
                    }
                    else
                    {
                        CCardSelectScreen pCardSelect = CUIManager.GetScreen("CardSelect").GetComponent<CCardSelectScreen>();
                        pCardSelect.CardSelect(mpGame.mlCurrentCombat);
                        pCardSelect.SetOptions(false, true, true, EGameState.GS_None);
                        mpGame.meTargetState = EGameState.GS_Responce;

                        pCardSelect.SetText(CLocalisationManager.GetText("EquipmentSelect_EnemyCardTitle", CLocalisationManager.ETextType.EAllText),
											  CLocalisationManager.GetText("EquipmentSelect_EnemyCardText", CLocalisationManager.ETextType.EAllText));
						CUIManager.SetActiveScreen("CardSelect", 0.5f, 0.5f, false, true);
                    }
                    break;
            }
        } catch (Exception pEx)
        {
            // Every exception ends up here, whatever its cause, and the game is finished with the
            // exit type currently held.
            Debug.Log("Exiting From Catch " + pEx);
            FinishGame();
        }
    }

    /// <summary>
    /// Loads an effect prefab by name from Resources/Prefabs/Effects, and only while a game runs.
    /// Clock and equipment flashes are parented to the 2D camera and play their "_Ani" child.
    /// Geiger and threat effects sit under the UI root at z -750. Any other effect is spawned
    /// without a parent.
    /// </summary>
    public static void InstantiateEffect(string prefabName)
    {
        if (mpGame != null)
        {
            switch (prefabName)
            {
                case "FX_Clock":
                case "FX_Equipment":
                    // AnimationEnd sets this back to true. The geiger and threat effects leave it
                    // untouched.
                    mpGame.mbAnimationEnded = false;
                    GameObject goFlash = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/" + prefabName)) as GameObject;

                    goFlash.transform.parent = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").transform;
                    goFlash.transform.localPosition = new Vector3(0f, 0f, 0f);
                    goFlash.transform.localScale = new Vector3(1f, 1f, 1f);
                    goFlash.transform.FindChild(prefabName + "_Ani").animation.Play();
                    break;
                case "FX_GeigerCounter":
                case "FX_Threat":
                    GameObject goFlash1 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/" + prefabName)) as GameObject;

                    goFlash1.transform.parent = GameObject.Find("UI Root (2D)").transform;
                    goFlash1.transform.localPosition = new Vector3(0f, 0f, -750f);
                    goFlash1.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
                default:
                    mpGame.mbAnimationEnded = false;
                    GameObject loaded = Resources.Load("Prefabs/Effects/" + prefabName) as GameObject;
                    if (loaded != null)
                    {
                        UnityEngine.Object.Instantiate(loaded);
                    }
                    else
                    {
                        Debug.Log("Effect Error: " + prefabName);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Rolls numDice dice of diceSize sides numRolls times, keeps the highest sum and adds extra.
    /// Each die gives 1 to diceSize, because NGUITools.RandomRange includes both ends. Example with
    /// numRolls 2, numDice 2, diceSize 6, extra 1: sums of 5 and 9 keep 9 and return 10. With
    /// numRolls 0, only extra is returned.
    /// </summary>
    public static int DiceRoll(int numRolls, int numDice, int diceSize, int extra, bool rollDice = false)
    {
        int randomValue = 0;
        int tmpValue = 0;
        int retValue = 0;

        for (int iX = 0; iX < numRolls; iX++)
        {
            tmpValue = 0;

            for (int iY = 0; iY < numDice; iY++)
            {
                randomValue = NGUITools.RandomRange(1, diceSize);
                tmpValue += randomValue;

	            // Showing dice needs mpDice from InitialiseGame and a running mpGame.
	            if (rollDice)
	            {
		            if (mbDiceEnabled)
		            {
			            // The roller number is iX + iY + 1, so one roll of two dice uses rollers 1
			            // and 2. With several rolls the numbers overlap; for example, die 1 of
			            // roll 2 also uses roller 2.
			            mpDice.FindChild("Dice_Roller_" + (iX + iY + 1).ToString()).GetComponent<DiceRoller>().SetDice(randomValue, true);
			            // The timer gets its full value while dice animate, or 0.5 when animation
			            // is off.
			            mpGame.mfTimer = mpGame.mfTimerMax;
		            }
		            else
		            {
						mpDice.FindChild("Dice_Roller_" + (iX + iY + 1).ToString()).GetComponent<DiceRoller>().SetDice(randomValue, false);
						mpGame.mfTimer = 0.5f;
		            }
				}
            }

            if (tmpValue > retValue)
            {
                retValue = tmpValue;
            }
        }

        return retValue + extra;
    }


    /// <summary>
    /// Same best-of-rolls sum as DiceRoll, but it posts a combat-roll announcement first. The first
    /// two dice of each roll are always shown, on rollers 5 and 6. Later rolls overwrite those
    /// rollers, so the faces shown belong to the last roll.
    /// </summary>
    public static int EnemyDiceRoll(int numRolls, int numDice, int diceSize, int extra)
    {
        int randomValue = 0;
        int tmpValue = 0;
        int retValue = 0;
	    mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_CombatRollStart", CLocalisationManager.ETextType.EAllText), string.Empty, string.Empty);

		for (int iX = 0; iX < numRolls; iX++)
        {
            tmpValue = 0;

            for (int iY = 0; iY < numDice; iY++)
            {
                randomValue = NGUITools.RandomRange(1, diceSize);
                tmpValue += randomValue;
                // Only two rollers are used for enemies; a third die still counts toward the sum
                // but is not shown.
                if (iY < 2)
                {
                    if (mbDiceEnabled)
                    {
                        // set the dice here
                        mpDice.FindChild("Dice_Roller_" + (iY + 5).ToString()).GetComponent<DiceRoller>().SetDice(randomValue, true);
                        mpGame.mfTimer = mpGame.mfTimerMax;
                    }
                    else
                    {
                        mpDice.FindChild("Dice_Roller_" + (iY + 5).ToString()).GetComponent<DiceRoller>().SetDice(randomValue, false);
						mpGame.mfTimer = 0.5f;
                    }
                }
            }

            if (tmpValue > retValue)
            {
                retValue = tmpValue;
            }
        }

        retValue += extra;
        return retValue;
    }

    /// <summary>
    /// Passes when 2d6 is at or below the target. Example with target 7: a 7 passes and an 8 fails.
    /// The default of 0 never passes, since 2d6 is at least 2.
    /// </summary>
    public static bool ReflexTest(int reflexTarget = 0)
    {
        int roll = DiceRoll(1, 2, 6, 0, true);
        Debug.Log("Reflex Test - Roll " + roll.ToString() + "  vs " + reflexTarget.ToString());
        return roll <= reflexTarget;
    }

    /// <summary>
    /// Hits when 2d6 plus marksman reaches the creature's reflexes. Example: marksman 2 against
    /// reflexes 9, a roll of 7 gives 9 and hits.
    /// </summary>
    public static bool ShootTest(int marksman, int creatureReflexes, bool bRollDice = false)
    {
        int roll = DiceRoll(1, 2, 6, 0, bRollDice);
	    Debug.Log("Marksman Test - Roll "+(roll+marksman).ToString() + " ("+marksman+") vs " +creatureReflexes.ToString());
        return roll + marksman >= creatureReflexes;
    }

    /// <summary>
    /// Succeeds only on a 6, a one-in-six chance.
    /// </summary>
    public static bool HideSuccess()
    {
        int roll = DiceRoll(1, 1, 6, 0, true);
        if (roll == 6)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rolls one shown die and compares it with a minimum set by enemy type: Zombie 2, rat packs 3,
    /// ChaosAgent 4, Slime and Mutant 5, MeatMachine 6. The announcement shows that minimum before
    /// the result is checked. Unknown types get no announcement, are logged and never escape.
    /// </summary>
    public static bool HasEscaped(StatsEnemy enemyCard)
    {
        int roll = DiceRoll(1, 1, 6, 0, true);

        switch (enemyCard.Type)
        {
            case "Zombie":
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll",CLocalisationManager.ETextType.EAllText).Replace("%escape", "2"), string.Empty, string.Empty);
                break;
            case "RatPack":
            case "ContaminatedRatPack":
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "3"), string.Empty, string.Empty);
                break;
            case "ChaosAgent":
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "4"), string.Empty, string.Empty);
                break;
            case "Slime":
            case "Mutant":
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "5"), string.Empty, string.Empty);
                break;
            case "MeatMachine":
                mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EscapeRoll", CLocalisationManager.ETextType.EAllText).Replace("%escape", "6"), string.Empty, string.Empty);
                break;
        }
        // These thresholds must match the numbers in the announcements above.
        switch (enemyCard.Type)
        {
            case "Zombie":
                if (roll >= 2)
                {
                    return true;
                }
                break;
            case "RatPack":
            case "ContaminatedRatPack":
                if (roll >= 3)
                {
                    return true;
                }
                break;
            case "ChaosAgent":
                if (roll >= 4)
                {
                    return true;
                }
                break;
            case "Slime":
            case "Mutant":
                if (roll >= 5)
                {
                    return true;
                }
                break;
            case "MeatMachine":
                if (roll >= 6)
                {
                    return true;
                }
                break;
            default:
                Debug.Log("Escape: Monster not found " + enemyCard.Type);
                break;
        }
        return false;
    }

    public static void SetCurrentEquipment(WeaponInfo equipment)
    {
        mpGame.mpCurrentItem = equipment;
    }

    public static void SetCurrentCombat(StatsCardBase enemy)
    {
        mpGame.mpCurrentCombat = enemy;
    }

    /// <summary>
    /// Rolls 2d6 on a table of extra combat effects, then applies noWounds as changed by the table
    /// through DeltDamage, using the current enemy's class and type. A 2 cancels all wounds; 3 adds
    /// 2 to the HtH modifier; 4 sets the lucky modifier to 1; 5 and 6 do nothing; 7 blocks escape
    /// for two rounds. Results 8 to 10 also lower HtH by 1 to 3 and remove the lucky shot; 11 adds
    /// a wound; 12 lowers marksman by 1. Returns the DeltDamage result, or false with no game.
    /// </summary>
    public static bool ExtraWoundsTest(int noWounds)
    {
        // roll a 6 sided dice twice
        int roll1 = NGUITools.RandomRange(1, 6);
        int roll2 = NGUITools.RandomRange(1, 6);
        int totalExtra = roll1 + roll2;
        String effect = string.Empty;

        // The dice are rolled before this check, so with no game the result is discarded and
        // nothing changes.
        if (mpGame == null) return false;

        switch (totalExtra)
        {
            case 2:
                noWounds = 0;
                Debug.Log("Extra Wounds Case 2:- No Wounds Caused");
                // effect passes the table result to DeltDamage as text; 5 and 6 both send "5".
                effect = "2";
                break;
            case 3:
                mpGame.HtHModifier += 2;
                Debug.Log("Extra Wounds Case 3:- HtH Modifier " + mpGame.mnHtHModifier);
                effect = "3";
                break;
            case 4:
                // Assigned, not added, so repeated 4s leave the modifier at 1.
                mpGame.mnLuckyModifier = 1;
                Debug.Log("Extra Wounds Case 3:- Lucky Modifier " + mpGame.mnLuckyModifier);
                effect = "4";
                break;
            case 5:
            case 6:
                Debug.Log("Extra Wounds Case 5 or 6:Nothing Extra Happens!");
                effect = "5";
                break;
            case 7:
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 7: No Escape");
                effect = "7";
                break;
            case 8:
                mpGame.HtHModifier -= 1;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 8:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                effect = "8";
                break;
            case 9:
                mpGame.HtHModifier -= 2;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 9:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                effect = "9";
                break;
            case 10:
                mpGame.HtHModifier -= 3;
                mpGame.mbLuckyAvailable = false;
                mpGame.mnRoundsEscapeDisabled = 2;
                Debug.Log("Extra Wounds Case 10:- HtH Modifier " + mpGame.mnHtHModifier + " No Escape or LuckyShot");
                effect = "10";
                break;
            case 11:
                noWounds += 1;
                mpGame.mbLuckyAvailable = false;
                Debug.Log("Extra Wounds Case 11:- Wounds " + (noWounds));
                effect = "11";
                break;
            case 12:
                mpGame.Marksman -= 1;
                mpGame.mbLuckyAvailable = false;
                Debug.Log("Extra Wounds Case 12:- Minus Marksminship " + mpGame.mpPlayer.mnMarksman);
                effect = "12";
                break;
        }

        // mpCurrentCombat must be set, because its Class and Type are read here.
        if (mpGame.DeltDamage(noWounds, mpGame.mpCurrentCombat.Class, mpGame.mpCurrentCombat.Type, effect))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks mpGame.Equipment and gathers every effect that passes IsValidEffect with the given
    /// filters, on equipment that CGame.CanUseItem allows.
    /// </summary>
    public static List<CardEffect> GetValidEffects(List<WeaponInfo> equipment, string houseType, string effectStat, string effectType, string effectAbility)
    {
        List<CardEffect> lValidEffects = new List<CardEffect>();
		foreach (WeaponInfo wi in mpGame.Equipment)
		{
			if (!mpGame.CanUseItem(wi))
			{
				continue;
			}

			foreach (CardEffect ce in wi.mpEquipment.CardEffects)
			{
				if (IsValidEffect(ce, houseType, effectStat, effectType, effectAbility))
				{
					lValidEffects.Add(ce);
				}
			}
		}

		return lValidEffects;
    }

    /// <summary>
    /// "Night" effects apply only while GameTime is 60 or less, and "Day" effects only above 60;
    /// any other ITime always applies. Example at GameTime 61: a Night effect is rejected and a Day
    /// effect accepted.
    /// </summary>
    public static bool IsValidEffectTime(CardEffect equipEffect)
    {
        if (equipEffect.ITime == "Night" && mpGame.GameTime > 60 || equipEffect.ITime == "Day" && mpGame.GameTime <= 60)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Empty filters are skipped, and each non-empty stat, type or ability must match exactly. A
    /// house type must then appear among the effect's enemies, trap types or back types, where a
    /// back of "All" matches any type. Example: houseType "Zombie" with IEnemies holding "Zombie"
    /// passes even when IBacks is null.
    /// </summary>
    public static bool IsValidEffect(CardEffect equipEffect, string houseType = "", string stat = "", string type = "", string ability = "")
    {
        if (equipEffect == null) return false;

        if (equipEffect.ITime == "Night" && mpGame.GameTime > 60 || equipEffect.ITime == "Day" && mpGame.GameTime <= 60)
        {
            return false;
        }

        if (stat != string.Empty)
        {
            if (equipEffect.IStat != stat)
            {
                return false;
            }
        }

        if (type != string.Empty)
        {
            if (equipEffect.IType != type)
            {
                return false;
            }
        }

        if (ability != string.Empty)
        {
            if (equipEffect.IAbility != ability)
            {
                return false;
            }
        }

        // A null list is skipped rather than failing the match.
        if (houseType != string.Empty)
        {
            if (equipEffect.IEnemies != null && equipEffect.IEnemies.Find(e => e == houseType) != null)
            {
                return true;
            }
            if (equipEffect.ITraps != null && equipEffect.ITraps.Find(t => t.Type == houseType) != null)
            {
                return true;
            }
            if (equipEffect.IBacks != null && equipEffect.IBacks.Find(b => b.Type == houseType || b.Type == "All") != null)
            {
                return true;
            }
            return false;
        }

        // With no house type, passing the time test and the filters is enough.
        return true;
    }

    /// <summary>
    /// Sets back the flag that InstantiateEffect cleared, and does nothing with no game.
    /// </summary>
    public static void AnimationEnd()
    {
        if (mpGame != null)
        {
            mpGame.mbAnimationEnded = true;
        }
    }

    /// <summary>
    /// GS_None is treated as leaving the state unchanged.
    /// </summary>
    public static void SetGameState(EGameState eState)
    {
        if (eState != EGameState.GS_None && mpGame != null)
        {
            mpGame.GameState = eState;
        }
    }

    /// <summary>
    /// Throws if Initialise has not created the list or if the index is past its 13 entries.
    /// </summary>
    public static bool GetTutorialComplete(ETutorial eTut)
    {
        return mTutorials[(int)eTut];
    }

    public static void SetTutorialComplete(ETutorial eTut)
    {
        mTutorials[(int)eTut] = true;
    }

    /// <summary>
    /// Clears the same 13 flags Initialise created, keeping the same list object.
    /// </summary>
    public static void ResetTutorials()
    {
        int tutorialNo = 13;
        for (int i = 0; i < tutorialNo; i++)
        {
            mTutorials[i] = false;
        }
    }

    /// <summary>
    /// Shows or hides one tutorial box under the 2D camera's TutorialOverlay, with hiding tried
    /// first. With bHide set and a box open, that box and the overlay are hidden and the gameplay
    /// dice box returns. Otherwise a non-null number shows the box named "TutorialBoxOverlay0" plus
    /// that number, e.g. "3" gives TutorialBoxOverlay03. Showing hides the dice box and fills the
    /// box's labels for numbers 1 to 6. If bHide is set but no box is open, tutorialNo is still
    /// shown when not null.
    /// </summary>
    public static void ShowTutorialBox(string tutorialNo, bool bHide = false)
    {
        Transform rootChild = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera").FindChild("TutorialOverlay");

        if (bHide && mpTutorial != null)
        {
            mpGame.mpBoardPanel.transform.FindChild("Background/Anchor - Center/DiceBoxGameplay").gameObject.SetActive(true);
            Debug.Log("tutorialNo = " + mpTutorial);
            rootChild.FindChild("GUILayer/Anchor - Center/TutorialBoxOverlay0" + mpTutorial).gameObject.SetActive(false);
            rootChild.gameObject.SetActive(false);
            mpTutorial = null;
        }
        else if (tutorialNo != null)
        {
            mpGame.mpBoardPanel.transform.FindChild("Background/Anchor - Center/DiceBoxGameplay").gameObject.SetActive(false);
            rootChild.gameObject.SetActive(true);
            rootChild = rootChild.FindChild("GUILayer/Anchor - Center/TutorialBoxOverlay0" + tutorialNo);
            Debug.Log("root = " + rootChild);
            rootChild.gameObject.SetActive(true);
            // Remembered so that a later hide call finds this box.
            mpTutorial = tutorialNo;

            switch (tutorialNo)
            {
                case "1":
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame1Clock", CLocalisationManager.ETextType.EAllText);
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame1DayNight", CLocalisationManager.ETextType.EAllText);
                    break;
                case "2":
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame2Darkness", CLocalisationManager.ETextType.EAllText);
                    break;
                case "3":
                    rootChild.FindChild("MessageBoxParent/Text_EnemyDescription").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Description", CLocalisationManager.ETextType.EAllText);
                    rootChild.FindChild("MessageBoxParent/Text_EnemyName").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Name", CLocalisationManager.ETextType.EAllText);
                    rootChild.FindChild("MessageBoxParent/Text_EscapeSymbol").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3Escape", CLocalisationManager.ETextType.EAllText);
                    rootChild.FindChild("MessageBoxParent/Text_HtHDescription").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame3HtH", CLocalisationManager.ETextType.EAllText);
                    break;
                case "4":
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame4Equipment", CLocalisationManager.ETextType.EAllText);
                    break;
                case "5":
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame5Endurance", CLocalisationManager.ETextType.EAllText);
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Bottom").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame5Markers", CLocalisationManager.ETextType.EAllText);
                    break;
                case "6":
                    rootChild.FindChild("MessageBoxParent/Text_Tutorial_Top").GetComponent<UILabel>().text = CLocalisationManager.GetText("Tutorial_NewGame6Difficult", CLocalisationManager.ETextType.EAllText);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a new PlayerStats from the player; SaveGame writes this snapshot, so it must be taken
    /// before saving.
    /// </summary>
    public static void SetSaveState(PlayerStats mpPlayer)
    {
        mpSaveStats = new PlayerStats(mpPlayer);
    }

	/// <summary>
	/// Missing keys default to on for the three toggles and to full volume for music and effects.
	/// </summary>
	public static void LoadSettings()
	{
		mbDiceEnabled = PlayerPrefs.GetInt("Game_Setting_Dice", 1) == 1;
		mbReplayTutorial = PlayerPrefs.GetInt("Game_Setting_Tutorial", 1) == 1;
		mbNewEquipment = PlayerPrefs.GetInt("Game_Setting_NewEquipment", 1) == 1;

		CSoundManager.MusicVolume = PlayerPrefs.GetFloat("Game_Volume_Music", 1f);
		CSoundManager.SFXVolume = PlayerPrefs.GetFloat("Game_Volume_SFX", 1f);
	}

	/// <summary>
	/// Booleans are stored as 1 or 0, the form LoadSettings reads back.
	/// </summary>
	public static void SaveSettings()
	{
		PlayerPrefs.SetInt("Game_Setting_Dice", mbDiceEnabled ? 1 : 0);
		PlayerPrefs.SetInt("Game_Setting_Tutorial", mbReplayTutorial ? 1 : 0);
		PlayerPrefs.SetInt("Game_Setting_NewEquipment", mbNewEquipment ? 1 : 0);

		PlayerPrefs.SetFloat("Game_Volume_Music", CSoundManager.MusicVolume);
		PlayerPrefs.SetFloat("Game_Volume_SFX", CSoundManager.SFXVolume);
	}

	/// <summary>
	/// Rebuilds a session from one slot's keys. mbLoadGame and the emptied discards are set before
	/// the slot check, so they change even for an empty slot, which returns with no game. Stats and
	/// equipment are restored first. Each saved discard identifier then takes one matching card out
	/// of the house-card pool. The rest of the pool, minus the current card, is dealt into new
	/// decks with the current card at the front of the deck in play.
	/// </summary>
	public static void LoadGame(int slotID)
	{
		mbLoadGame = true;
		mHouseDeckDiscard1.Clear();
		mHouseDeckDiscard2.Clear();

		string slotNo = "slot" + slotID.ToString();

		// A slot counts as saved only when "_SavedData" is 1.
		if (PlayerPrefs.GetInt(slotNo + "_SavedData", 0) == 0)
		{
			return;
		}
		mpGame = new CGame();
		mpSaveStats = new PlayerStats();


		mpSaveStats.mnWoundsMax = PlayerPrefs.GetInt(slotNo + "_WoundsMax");
		mpSaveStats.mnReflex = PlayerPrefs.GetInt(slotNo + "_Reflex");
		mpSaveStats.mnMarksman = PlayerPrefs.GetInt(slotNo + "_Marksman");
		mpSaveStats.mnHtH = PlayerPrefs.GetInt(slotNo + "_HtH");
		mpSaveStats.mnEndurance = PlayerPrefs.GetInt(slotNo + "_Endurance");
		mpSaveStats.meSkill = (ESkillType)PlayerPrefs.GetInt(slotNo + "_Skill");

		mpSaveStats.mnWounds = PlayerPrefs.GetInt(slotNo + "_Wounds");
		mpSaveStats.mnPoison = PlayerPrefs.GetInt(slotNo + "_Poison");
		mpSaveStats.mnRadiation = PlayerPrefs.GetInt(slotNo + "_Radiation");

		mpSaveStats.mnCurrentTime = PlayerPrefs.GetInt(slotNo + "_Time");

		mpSaveStats.meDifficulty = (EGameDifficulty)PlayerPrefs.GetInt(slotNo + "_Difficulty");
		// Kept in step with the save, so difficulty-based code sees the loaded value.
		meGameDifficulty = mpSaveStats.meDifficulty;

		mpSaveStats.mnBypassRounds = PlayerPrefs.GetInt(slotNo + "_Bypass", 0);
		mpSaveStats.mnExitRounds = PlayerPrefs.GetInt(slotNo + "_Exit", 0);
		mpSaveStats.mnScore = PlayerPrefs.GetInt(slotNo + "_Score", 0);
		mpSaveStats.mbRevealed = PlayerPrefs.GetInt(slotNo + "_RevealedCards", 0) == 1;
		mpSaveStats.mbNewEquipmentCards = PlayerPrefs.GetInt(slotNo + "_NewEquipment", 1) == 1;
		mpSaveStats.mnEquipmentPoints = PlayerPrefs.GetInt(slotNo + "_EquipPoints");

		int numEquipment = PlayerPrefs.GetInt(slotNo + "_EquipNumber");
		List<WeaponInfo> loadedEquipment = new List<WeaponInfo>();
		for (int i = 0; i < numEquipment; i++)
		{
			string id = PlayerPrefs.GetString(slotNo + "_EquipmentID_" + i.ToString());
			// Equipment is looked up by Name, the same value SaveGame writes under
			// "_EquipmentID_".
			StatsEquipmentBase loadEquip = CStatsManager.GetEquipmentByName(id);
			WeaponInfo loadWeap = new WeaponInfo(loadEquip);
			loadedEquipment.Add(loadWeap);

			loadWeap.mbCats = PlayerPrefs.GetInt(slotNo + "_EquipmentCATS_" + i.ToString(), 0) == 1;
			// Missing uses default to the card's full Uses, and the other missing per-item values
			// default to 0.
			loadWeap.mnWeaponUses = PlayerPrefs.GetInt(slotNo + "_EquipmentUses_" + i.ToString(), loadEquip.Uses);
			loadWeap.mnRoundsDisabled = PlayerPrefs.GetInt(slotNo + "_EquipmentDisabled_" + i.ToString(), 0);
			loadWeap.mnClips = PlayerPrefs.GetInt(slotNo + "_EquipmentClip_" + i.ToString(), 0);
		}
		mpSaveStats.mpEquipment.AddRange(loadedEquipment);

		mpSaveStats.mbSecondDeck = PlayerPrefs.GetInt(slotNo + "_SecondDeck") == 1;
		mpSaveStats.mCurrentCardID = PlayerPrefs.GetString(slotNo + "_CurrentCard", string.Empty);
		List<StatsCardBase> discardCards = CStatsManager.AllHouseCards;

		int numHouseCards = PlayerPrefs.GetInt(slotNo + "_DiscardNum1", 0);
		for (int i = 0; i < numHouseCards; i++)
		{
			string cardIdentifier = PlayerPrefs.GetString(slotNo + "_Discard1_" + i.ToString(), string.Empty);
			// Taking the last match and removing it means each saved entry claims one copy, so
			// repeated identifiers map to separate cards.
			int index = discardCards.FindLastIndex(c => c.Identifier == cardIdentifier);
			if (index >= 0)
			{
				// A saved identifier that matches no remaining card is skipped.
				mHouseDeckDiscard1.Add(discardCards[index]);
				discardCards.RemoveAt(index);
			}
		}

		numHouseCards = PlayerPrefs.GetInt(slotNo + "_DiscardNum2", 0);
		for (int i = 0; i < numHouseCards; i++)
		{
			string cardIdentifier = PlayerPrefs.GetString(slotNo + "_Discard2_" + i.ToString(), string.Empty);
			int index = discardCards.FindLastIndex(c => c.Identifier == cardIdentifier);
			if (index >= 0)
			{
				Debug.Log("Load Deck2: " + discardCards[index].Identifier);
				mHouseDeckDiscard2.Add(discardCards[index]);
				discardCards.RemoveAt(index);
			}
		}

		List<StatsEquipmentBase> allEquipment = CStatsManager.GetEquipment;

		int numDestroyedCards = PlayerPrefs.GetInt(slotNo + "_DestroyNum", 0);
		for (int i = 0; i < numDestroyedCards; i++)
		{
			string cardName = PlayerPrefs.GetString(slotNo + "_Destroy_" + i.ToString(), string.Empty);
			// Only names that still match an equipment card are kept.
			int index = allEquipment.FindLastIndex(c => c.Name == cardName);
			if (index >= 0)
			{
				mpSaveStats.mpDestroyedEquipment.Add(cardName);
			}
		}
		// The current card is taken out of the pool so it is not dealt twice; HouseDecksCreate
		// puts it back at index 0.
		StatsCardBase currentCard = discardCards.Find(c => c.Identifier == mpSaveStats.mCurrentCardID);
		discardCards.Remove(currentCard);

		// mbSecondDeck decides which deck receives the remaining cards and the current card.
		HouseDecksCreate(discardCards, currentCard, mpSaveStats.mbSecondDeck);

		mpGame.LoadGame(mpSaveStats);
		CSceneManager.EnterGameScene();
	}

	/// <summary>
	/// Writes mpSaveStats and both discard lists to the slot, then records the slot as the latest
	/// save. ClearSaveSlot runs first, while the old counts are still stored. Each list is stored
	/// as a count key plus indexed keys, the layout LoadGame reads.
	/// </summary>
	public static void SaveGame(int slotID)
	{
		// Wipe old save
		ClearSaveSlot(slotID);

		string slotNo = "slot" + slotID.ToString();

		PlayerPrefs.SetInt(slotNo + "_SavedData", 1);
		// SavedDataAvailable follows mnLatestSave instead, which is set at the end.
		mbSaveDataAvailable = true;
		Debug.Log("Save data: " + slotNo + "_SavedData 1");

		PlayerPrefs.SetInt(slotNo + "_WoundsMax", mpSaveStats.mnWoundsMax);
		PlayerPrefs.SetInt(slotNo + "_Reflex", mpSaveStats.mnReflex);
		PlayerPrefs.SetInt(slotNo + "_Marksman", mpSaveStats.mnMarksman);
		PlayerPrefs.SetInt(slotNo + "_HtH", mpSaveStats.mnHtH);
		PlayerPrefs.SetInt(slotNo + "_Endurance", mpSaveStats.mnEndurance);
		PlayerPrefs.SetInt(slotNo + "_Skill", (int)mpSaveStats.meSkill);
		PlayerPrefs.SetInt(slotNo + "_Wounds", mpSaveStats.mnWounds);
		PlayerPrefs.SetInt(slotNo + "_Poison", mpSaveStats.mnPoison);
		PlayerPrefs.SetInt(slotNo + "_Radiation", mpSaveStats.mnRadiation);
		PlayerPrefs.SetInt(slotNo + "_Time", mpSaveStats.mnCurrentTime);
		PlayerPrefs.SetInt(slotNo + "_Difficulty", (int)mpSaveStats.meDifficulty);
		PlayerPrefs.SetInt(slotNo + "_Bypass", mpSaveStats.mnBypassRounds);
		PlayerPrefs.SetInt(slotNo + "_Exit", mpSaveStats.mnExitRounds);
		PlayerPrefs.SetInt(slotNo + "_Score", mpSaveStats.mnScore);
		PlayerPrefs.SetInt(slotNo + "_RevealedCards", mpSaveStats.mbRevealed ? 1 : 0);
		PlayerPrefs.SetInt(slotNo + "_NewEquipment", mpSaveStats.mbNewEquipmentCards ? 1 : 0);
		PlayerPrefs.SetInt(slotNo + "_EquipPoints", mpSaveStats.mnEquipmentPoints);
		PlayerPrefs.SetInt(slotNo + "_EquipNumber", mpSaveStats.mpEquipment.Count);

		for (int i = 0; i < mpSaveStats.mpEquipment.Count; i++)
		{
			PlayerPrefs.SetString(slotNo + "_EquipmentID_" + i.ToString(), mpSaveStats.mpEquipment[i].mpEquipment.Name);
			PlayerPrefs.SetInt(slotNo + "_EquipmentUses_" + i.ToString(), mpSaveStats.mpEquipment[i].mnWeaponUses);
			PlayerPrefs.SetInt(slotNo + "_EquipmentDisabled_" + i.ToString(), mpSaveStats.mpEquipment[i].mnRoundsDisabled);
			PlayerPrefs.SetInt(slotNo + "_EquipmentCATS_" + i.ToString(), mpSaveStats.mpEquipment[i].mbCats ? 1 : 0);
			PlayerPrefs.SetInt(slotNo + "_EquipmentClip_" + i.ToString(), mpSaveStats.mpEquipment[i].mnClips);
		}

		PlayerPrefs.SetInt(slotNo + "_SecondDeck", mpSaveStats.mbSecondDeck ? 1 : 0);
		PlayerPrefs.SetString(slotNo + "_CurrentCard", mpSaveStats.mCurrentCardID);

		PlayerPrefs.SetInt(slotNo + "_DestroyNum", mpSaveStats.mpDestroyedEquipment.Count);
		for (int i = 0; i < mpSaveStats.mpDestroyedEquipment.Count; i++)
		{
			PlayerPrefs.SetString(slotNo + "_Destroy_" + i.ToString(), mpSaveStats.mpDestroyedEquipment[i]);
		}

		PlayerPrefs.SetInt(slotNo + "_DiscardNum1", mHouseDeckDiscard1.Count);
		for (int i = 0; i < mHouseDeckDiscard1.Count; i++)
		{
			PlayerPrefs.SetString(slotNo + "_Discard1_" + i.ToString(), mHouseDeckDiscard1[i].Identifier);
		}

		PlayerPrefs.SetInt(slotNo + "_DiscardNum2", mHouseDeckDiscard2.Count);
		for (int i = 0; i < mHouseDeckDiscard2.Count; i++)
		{
			PlayerPrefs.SetString(slotNo + "_Discard2_" + i.ToString(), mHouseDeckDiscard2[i].Identifier);
		}

		// Writes the pending keys to storage now instead of waiting for the application to quit.
		PlayerPrefs.Save();

		Debug.Log("Saving CurrentID... " + mpSaveStats.mCurrentCardID);
		Debug.Log("Saving Slot " + slotNo);

		mnLatestSave = slotID;
		// Saved again so that the new LatestSave value is stored with the best scores.
		SaveMetaData();

	}

	/// <summary>
	/// Deletes the previous save's equipment ID, destroyed and discard keys, up to the counts still
	/// stored. It must run before SaveGame overwrites those counts.
	/// </summary>
	private static void ClearSaveSlot(int slotID)
	{
		string slotNo = "slot" + slotID.ToString();
		int numData = PlayerPrefs.GetInt(slotNo + "_EquipNumber");

		for (int i = 0; i < numData; i++)
		{
			PlayerPrefs.DeleteKey(slotNo + "_EquipmentID_" + i.ToString());
		}

		numData = PlayerPrefs.GetInt(slotNo + "_DestroyNum");
		for (int i = 0; i < numData; i++)
		{
			PlayerPrefs.DeleteKey(slotNo + "_Destroy_" + i.ToString());
		}

		numData = PlayerPrefs.GetInt(slotNo + "_DiscardNum1");
		for (int i = 0; i < numData; i++)
		{
			PlayerPrefs.DeleteKey(slotNo + "_Discard1_" + i.ToString());
		}
		numData = PlayerPrefs.GetInt(slotNo + "_DiscardNum2");
		for (int i = 0; i < numData; i++)
		{
			PlayerPrefs.DeleteKey(slotNo + "_Discard2_" + i.ToString());
		}
	}

	/// <summary>
	/// Writes the latest slot and the three best scores, then flushes them to storage.
	/// </summary>
	public static void SaveMetaData()
	{
		PlayerPrefs.SetInt("LatestSave", mnLatestSave);
		PlayerPrefs.SetInt("EasyScore", mnEasyScore);
		PlayerPrefs.SetInt("MedScore", mnMediumScore);
		PlayerPrefs.SetInt("HardScore", mnHardScore);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Defaults are -1 for no save and 0 for each best score.
	/// </summary>
	public static void LoadMetaData()
	{
		mnLatestSave = PlayerPrefs.GetInt("LatestSave", -1);
		mnEasyScore = PlayerPrefs.GetInt("EasyScore", 0);
		mnMediumScore = PlayerPrefs.GetInt("MedScore", 0);
		mnHardScore = PlayerPrefs.GetInt("HardScore", 0);
	}
}
