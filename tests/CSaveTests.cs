using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Pause, save, load, continue, abandon and the end of a game, as a user clicks them through the
/// host's commands.
/// </summary>
public class CSaveTests
{
	const string Pause = "click \"UIScreen/GUILayer/Anchor - TopRight/Button_Pause\"";

	/// <summary>The click on a button of the Pause screen.</summary>
	static string PauseButton(string sName)
	{
		return "click \"Pause/GUILayer/Anchor - Center/" + sName + "\"";
	}

	/// <summary>The click on save slot n (1..3) of the LoadScreen.</summary>
	static string Slot(int nSlot)
	{
		return "click \"LoadScreen/GUILayer/Anchor - Center/Button_Save_0" + nSlot + "\"";
	}

	/// <summary>The click on Yes or No of the Confirm overlay.</summary>
	static string Confirm(string sName)
	{
		return "click \"Confirm/GUILayer/Anchor - Center/Overwrite/Button_" + sName + "\"";
	}

	/// <summary>The localised text of a key.</summary>
	static string Text(string sKey)
	{
		return CLocalisationManager.GetText(sKey, CLocalisationManager.ETextType.EAllText);
	}

	/// <summary>The PlayerPrefs file as it is on disk.</summary>
	static string Prefs()
	{
		return File.ReadAllText(Environment.GetEnvironmentVariable("GAME_PREFS"));
	}

	/// <summary>Whether the object is active in the scene (Unity finds active objects only).</summary>
	static bool Active(Transform pObject)
	{
		return Array.IndexOf(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), pObject) >= 0;
	}

	/// <summary>Puts the card on top of the deck and lets the game deal it again.</summary>
	static void Deal(string sCard)
	{
		CGameManager.mpGame.mlCurrentDeck.Insert(0, CStatsManager.AllHouseCards.Find(c => c.Identifier == sCard));
		CGameManager.mpGame.GameState = EGameState.GS_SetCard;
	}

	/// <summary>
	/// Turns the card and takes the first action offered (the first weapon when asked for one) until
	/// the game ends.
	/// </summary>
	static string PlayToEnd()
	{
		string sOut = CSession.Do(CNewGame.Card, "wait 3");
		for (int i = 0; i < 12 && CGameManager.mpGame != null; i++)
		{
			sOut += CUIManager.ActiveScreen == "EquipmentSelection"
				? CSession.Do("click \"EquipmentSelection/Card_Equip_Parent(Clone)\"", "click \"EquipmentSelection/EquipmentCards/Anchor - BottomRight/Button_Continue\"", "wait 3")
				: CSession.Do(CNewGame.Hud(1), "wait 3");
		}
		return sOut + CSession.Do("show");
	}

	/// <summary>The score for killing the Darkness.</summary>
	static int DarknessScore()
	{
		return ((StatsEnemy)CStatsManager.AllHouseCards.Find(c => c.Identifier == "Darkness01")).CombatScore;
	}

	[Fact]
	public void PauseStopsTimeHidesTheTutorialAndBackResumes()
	{
		// The kit is finished with the opening tutorials on: the first one shows.
		CNewGame.ToEquipment(EGameDifficulty.GD_Easy, true);
		CSession.Do(CNewGame.Continue, CNewGame.Hud(2), "wait 0.2");
		Transform pTutorial = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera/TutorialOverlay");
		Assert.True(Active(pTutorial));

		string sOut = CSession.Do(Pause, "show");
		Assert.Equal("Pause", CUIManager.ActiveScreen);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Active(pTutorial));
		// The starting kit is not committed during the opening tutorials, so nothing can be saved yet.
		Assert.Contains("disabled Pause/GUILayer/Anchor - Center/Button_Save", sOut);

		CSession.Do(PauseButton("Button_Help"));
		Assert.Equal("Help", CUIManager.ActiveScreen);
		CSession.Do("click Help/Button_Back");
		Assert.Equal("Pause", CUIManager.ActiveScreen);
		CSession.Do(PauseButton("Button_Options"));
		Assert.Equal("Options", CUIManager.ActiveScreen);
		CSession.Do("click Options/mpBack");
		Assert.Equal("Pause", CUIManager.ActiveScreen);
		Assert.False(Active(pTutorial));

		CSession.Do(PauseButton("Button_Back"));
		Assert.Equal("Game", CUIManager.ActiveScreen);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active(pTutorial));
		Assert.Equal(EGameState.GS_TutorialConfirm, CGameManager.mpGame.GameState);
	}

	[Fact]
	public void SaveFillsAnEmptySlotAtOnceAndOverwritesOnlyOnYes()
	{
		CNewGame.ToFirstCard();
		string sOut = CSession.Do(Pause, PauseButton("Button_Save"), Slot(1), "show");
		Assert.Equal("LoadScreen", CUIManager.ActiveScreen);
		Assert.Contains("Text_load_Title: " + Text("Save_Title"), sOut);
		Assert.Contains("Text_Save_Slot_01: Save Slot 1", sOut);
		Assert.Contains("slot1_SavedData\t1", Prefs());
		Assert.Contains("slot1_CurrentCard\t" + CGameManager.mpGame.mpCurrentCard.Identifier, Prefs());

		// A card put on the discard pile shows whether the used slot was written again. Slot 2,
		// saved last, stays the one Continue loads until slot 1 is overwritten.
		CSession.Do(Slot(2));
		CGameManager.mHouseDeckDiscard1.Add(CGameManager.mHouseDeck1[1]);
		sOut = CSession.Do(Slot(1), "show", Confirm("No"));
		Assert.Contains("Text_Overwrite: " + Text("Save_Warning"), sOut);
		Assert.Contains("Text_Yes: " + Text("Save_Yes"), sOut);
		Assert.Contains("Text_No: " + Text("Save_No"), sOut);
		Assert.Contains("slot1_DiscardNum1\t0", Prefs());
		Assert.Equal(2, PlayerPrefs.GetInt("LastSave", -1));
		CSession.Do(Slot(1), Confirm("Yes"));
		Assert.Contains("slot1_DiscardNum1\t1", Prefs());
		Assert.Contains("LatestSave\t1", Prefs());
		Assert.Equal(1, PlayerPrefs.GetInt("LastSave", -1));
	}

	[Fact]
	public void SavedGameLoadsAfterARestartFromLoadAndContinue()
	{
		CNewGame.ToFirstCard(EGameDifficulty.GD_Medium);
		PlayerStats pPlayer = CGameManager.mpGame.mpPlayer;
		pPlayer.mnWounds = 9;
		pPlayer.mnRadiation = 2;
		pPlayer.mpEquipment[0].mnWeaponUses = 1;
		StatsCardBase pDiscard = CGameManager.mHouseDeck1[1];
		CGameManager.mHouseDeck1.Remove(pDiscard);
		CGameManager.mHouseDeckDiscard1.Add(pDiscard);
		Deal("Zombie01");
		string sItem = pPlayer.mpEquipment[0].mpEquipment.Name;
		CSession.Do(Pause, PauseButton("Button_Save"), Slot(2), "quit");

		CSession.Boot(bKeepPrefs: true);
		string sOut = CSession.Do("key Space", "click \"MainMenu/GUILayer/Anchor - Left/Button_Load\"", "show");
		Assert.Contains("Text_Save_Slot_01: " + Text("Save_Empty"), sOut);
		Assert.Contains("Text_Save_Slot_02: " + Text("Save_SlotName").Replace("%saveNumber", "2"), sOut);
		Assert.Contains("Text_load_Title: " + Text("Load_Title"), sOut);
		// An empty slot only plays the fail sound (held, as the blank clip would end at once).
		GameObject.Find("sfx_SFX_Fail").GetComponent<AudioSource>().loop = true;
		CSession.Do(Slot(1));
		Assert.True(CSoundManager.IsSFXPlaying("SFX_Fail"));
		Assert.Equal("LoadScreen", CUIManager.ActiveScreen);

		Action pAssertLoaded = () =>
		{
			Assert.Equal("Game", CUIManager.ActiveScreen);
			PlayerStats pLoaded = CGameManager.mpGame.mpPlayer;
			Assert.Equal(new[] { 9, 2, pPlayer.mnHtH, 1 }, new[] { pLoaded.mnWounds, pLoaded.mnRadiation, pLoaded.mnHtH, pLoaded.mpEquipment[0].mnWeaponUses });
			Assert.Equal(sItem, pLoaded.mpEquipment[0].mpEquipment.Name);
			Assert.Equal("Zombie01", CGameManager.mpGame.mpCurrentCard.Identifier);
			Assert.Equal(pDiscard.Identifier, Assert.Single(CGameManager.mHouseDeckDiscard1).Identifier);
			Assert.Equal(EGameState.GS_PreAction, CGameManager.mpGame.GameState);
			// The shop's Medium-only reveal reads the loaded game's difficulty.
			Assert.Equal(EGameDifficulty.GD_Medium, CGameManager.meGameDifficulty);
		};
		CSession.Do(Slot(2), "wait 2");
		pAssertLoaded();

		// Continue, after another restart, loads the slot saved last.
		CSession.Do("quit");
		CSession.Boot(bKeepPrefs: true);
		CSession.Do("key Space", "click \"MainMenu/GUILayer/Anchor - Left/Button_Continue\"", "wait 2");
		pAssertLoaded();
	}

	[Fact]
	public void AbandonAsksAndYesClearsTheGameBackToTheMenu()
	{
		CNewGame.ToFirstCard();
		string sOut = CSession.Do(Pause, PauseButton("Button_Quit"), "show", Confirm("No"));
		Assert.Contains("Text_Overwrite: " + Text("Quit_WarningApp"), sOut);
		Assert.Equal("Pause", CUIManager.ActiveScreen);
		Assert.NotNull(CGameManager.mpGame);

		CSession.Do(PauseButton("Button_Quit"), Confirm("Yes"));
		Assert.Null(CGameManager.mpGame);
		Assert.Equal(1f, Time.timeScale);
		CSession.Do("wait 7");
		Assert.Equal("MainMenu", CUIManager.ActiveScreen);
	}

	[Fact]
	public void KillingTheDarknessShowsTheWinKeepsTheScoreAndTheAchievement()
	{
		CNewGame.ToFirstCard();
		Deal("Darkness01");
		string sOut = PlayToEnd();
		Assert.Equal("EndGame", CUIManager.ActiveScreen);
		Assert.Contains("Text_EndGame: " + Text("EndGame_Win"), sOut);
		int nScore = DarknessScore();
		Assert.Contains("Text_Score: " + nScore + "\n", sOut);
		Assert.Contains("EasyScore\t" + nScore, Prefs());
		Assert.Contains("Achi_Achievement_WinEasy_Name_0\t1", Prefs());

		sOut = CSession.Do("click \"EndGame/GUILayer/Anchor - Center/Button_Continue\"", "wait 7", "click MainMenu/Button_Achievements", "show");
		Assert.Equal("Achievement", CUIManager.ActiveScreen);
		Assert.Contains("mpEasyScore: " + Text("AchievementMatrix_ScoreResultEasy").Replace("%score", nScore.ToString()), sOut);
		Transform pRow = CUIManager.GetScreen("Achievement").transform.FindChild("GUILayer/Anchor - Center/Achievement01Locator/Achievement(Clone)");
		Assert.Equal("Achievement_Unlocked", pRow.FindChild("Image_Achievement").GetComponent<UISprite>().spriteName);
	}

	/// <summary>
	/// Each way a game ends, set up through the player's state and played through the host: the end
	/// text, the final score from the stats left (time bonus on the second deck only), the best
	/// score and win achievement of the difficulty, and the damage statistics.
	/// </summary>
	[Theory]
	[InlineData("EndGame_Wounds", "Rats02", EGameDifficulty.GD_Easy)]
	[InlineData("EndGame_Venom", "Zombie01", EGameDifficulty.GD_Easy)]
	[InlineData("EndGame_Radiation", "Rad01", EGameDifficulty.GD_Easy)]
	[InlineData("EndGame_Time", "Rats02", EGameDifficulty.GD_Easy)]
	[InlineData("EndGame_NoWeapon", "Darkness01", EGameDifficulty.GD_Easy)]
	[InlineData("EndGame_Win", "Darkness01", EGameDifficulty.GD_Classic)]
	public void EachEndShowsItsTextAndScore(string sEnd, string sCard, EGameDifficulty eDifficulty)
	{
		CNewGame.ToFirstCard(eDifficulty);
		PlayerStats pPlayer = CGameManager.mpGame.mpPlayer;
		switch (sEnd)
		{
			case "EndGame_Wounds": pPlayer.mnWounds = 1; pPlayer.mnHtH = 1; break;
			case "EndGame_Venom": pPlayer.mnEndurance = 1; pPlayer.mnHtH = 1; break;
			case "EndGame_Radiation": pPlayer.mnRadiation = pPlayer.mnEndurance - 1; break;
			case "EndGame_Time": pPlayer.mnCurrentTime = 1; break;
			case "EndGame_NoWeapon": pPlayer.mpEquipment.Clear(); break;
			case "EndGame_Win": pPlayer.mbSecondDeck = true; pPlayer.mnMarksman = pPlayer.mnReflex = 20; break;
		}
		Deal(sCard);
		string sOut = PlayToEnd();

		Assert.Equal("EndGame", CUIManager.ActiveScreen);
		Assert.Contains("Text_EndGame: " + Text(sEnd), sOut);
		StatsData pStats = CStatsManager.Stats;
		int nScore = (sEnd == "EndGame_Win" ? DarknessScore() + pPlayer.mnCurrentTime * pStats.TimeMultiplier : 0)
			- (pPlayer.mnWoundsMax - pPlayer.mnWounds) * pStats.WoundMultiplier - pPlayer.mnPoison * pStats.VenomMultiplier - pPlayer.mnRadiation * pStats.WoundMultiplier;
		Assert.Contains("Text_Score: " + nScore + "\n", sOut);
		string sBest = eDifficulty == EGameDifficulty.GD_Classic ? "HardScore" : "EasyScore";
		Assert.Contains(sBest + "\t" + Math.Max(nScore, 0) + "\n", Prefs());
		Assert.Equal(sEnd == "EndGame_Win", Prefs().Contains("Achi_Achievement_WinHard_Name_0\t1"));
		Assert.Equal(sEnd == "EndGame_Wounds" || sEnd == "EndGame_Venom", Prefs().Contains("Achi_Achievement_Survivor_Name_0"));
		Assert.Null(CGameManager.mpGame);
	}
}
