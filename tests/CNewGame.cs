using UnityEngine;

/// <summary>
/// Starts a new game through the host's commands, as a player clicks through it, and stops at a
/// given point of the new-game flow. Each step returns what its commands printed.
/// </summary>
public static class CNewGame
{
	/// <summary>
	/// The Equipment screen's Continue button.
	/// </summary>
	public const string Continue = "click Equipment/EquipmentCards/Anchor - BottomRight/Button_Continue";

	/// <summary>
	/// The comic's Skip button.
	/// </summary>
	public const string Skip = "click MotionComic/ScreenLayer/Anchor - BottomLeft/Button_SkipComic";

	/// <summary>
	/// The house card on the table, clicked to turn it.
	/// </summary>
	public const string Card = "click UI Root (2D)/Card_House_Parent";

	/// <summary>
	/// A click on the HUD's action button n (1 to 4).
	/// </summary>
	public static string Hud(int n)
	{
		return "click UIScreen/GUILayer/Anchor - Right/Buttons/Button_" + n;
	}

	/// <summary>
	/// Boots on new settings, with the opening tutorials replayed or not, and picks the difficulty
	/// on the Difficulty screen: the game is created and the comic scene is loaded.
	/// </summary>
	public static string ToComic(EGameDifficulty eDifficulty, bool bTutorials = false, int nSeed = 1)
	{
		CSession.Boot(nSeed: nSeed);
		CGameManager.mbReplayTutorial = bTutorials;
		string sButton = eDifficulty == EGameDifficulty.GD_Easy ? "Button_Easy" : eDifficulty == EGameDifficulty.GD_Medium ? "Button_Medium" : "Button_Hard";
		return CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/" + sButton, "wait 0.1");
	}

	/// <summary>
	/// As ToComic, then skips the comic: the game scene is at GS_Initialise.
	/// </summary>
	public static string ToCharacterCreation(EGameDifficulty eDifficulty = EGameDifficulty.GD_Easy, bool bTutorials = false, int nSeed = 1)
	{
		return ToComic(eDifficulty, bTutorials, nSeed) + CSession.Do(Skip, "wait 0.2");
	}

	/// <summary>
	/// As ToCharacterCreation, then rolls the seven stats and presses Equipment: the Equipment
	/// screen is open in point mode with the Laser Lance chosen.
	/// </summary>
	public static string ToEquipment(EGameDifficulty eDifficulty = EGameDifficulty.GD_Easy, bool bTutorials = false, int nSeed = 1)
	{
		string sShown = ToCharacterCreation(eDifficulty, bTutorials, nSeed) + CSession.Do(Hud(1));
		for (int i = 0; i < 7; i++)
		{
			sShown += CSession.Do(Hud(1), "wait 2.5", Hud(1));
		}
		return sShown + CSession.Do(Hud(1), "wait 0.2");
	}

	/// <summary>
	/// As ToEquipment, then Continue, Finish and Accept on each opening tutorial shown: the first
	/// house card is dealt face down (GS_PreAction).
	/// </summary>
	public static string ToFirstCard(EGameDifficulty eDifficulty = EGameDifficulty.GD_Easy, bool bTutorials = false, int nSeed = 1)
	{
		string sShown = ToEquipment(eDifficulty, bTutorials, nSeed) + CSession.Do(Continue, Hud(2), "wait 0.2");
		for (int i = 0; i < 6 && CGameManager.mpGame.meGameState == EGameState.GS_TutorialConfirm; i++)
		{
			sShown += CSession.Do(Hud(1), "wait 0.2");
		}
		return sShown;
	}

	/// <summary>
	/// As ToFirstCard, then the in-play tutorials off (they roll no dice) and the items given to
	/// the player.
	/// </summary>
	public static CGame Equip(int nSeed, params string[] aItems)
	{
		ToFirstCard(nSeed: nSeed);
		CGame pGame = CGameManager.mpGame;
		pGame.mbShowTutorial = false;
		foreach (string sItem in aItems)
		{
			pGame.Equipment.Add(new WeaponInfo(CStatsManager.GetEquipmentByName(sItem)));
		}
		return pGame;
	}

	/// <summary>
	/// Deals the card with that identifier face down from the top of the current deck, as
	/// CGame.SetCard deals it.
	/// </summary>
	public static void Top(string sUID)
	{
		CGameManager.mpGame.mlCurrentDeck.Insert(0, CStatsManager.AllHouseCards.Find(c => c.Identifier == sUID));
		CGameManager.mpGame.GameState = EGameState.GS_SetCard;
	}
}
