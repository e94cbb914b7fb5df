/// <summary>
/// Plays a new game up to a given point through the host's commands, as a new user clicks it.
/// </summary>
public static class CNewGame
{
	/// <summary>The HUD's action button i (1..4).</summary>
	public static string Action(int i)
	{
		return "click \"UIScreen/GUILayer/Anchor - Right/Buttons/Button_" + i + "\"";
	}

	/// <summary>
	/// Boots, picks the difficulty on the menu and skips the comic, into the game scene.
	/// </summary>
	public static string ToGameScene(string sDifficultyButton = "Button_Easy", int nSeed = 1)
	{
		CSession.Boot(nSeed: nSeed);
		return CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/" + sDifficultyButton, "wait 1",
			"click \"MotionComic/ScreenLayer/Anchor - BottomLeft/Button_SkipComic\"", "wait 1");
	}

	/// <summary>
	/// Plays on from character creation to the first card dealt face down: each offered first action
	/// (Confirm, Roll, the opening tutorials), the starting kit as the Equipment screen offers it,
	/// then Finish.
	/// </summary>
	public static string ToFirstCard(string sDifficultyButton = "Button_Easy", int nSeed = 1)
	{
		string sOut = ToGameScene(sDifficultyButton, nSeed);
		for (int i = 0; i < 60 && CGameManager.mpGame.GameState != EGameState.GS_PreAction; i++)
		{
			if (CUIManager.ActiveScreen == "Equipment")
			{
				sOut += CSession.Do("click \"Equipment/EquipmentCards/Anchor - BottomRight/Button_Continue\"");
			}
			else
			{
				sOut += CSession.Do(Action(CGameManager.mpGame.GameState == EGameState.GS_InitEnd ? 2 : 1), "wait 3");
			}
		}
		return sOut;
	}
}
