/*
 * Each test drives the game through CSession text commands (boot, keys, clicks, waits, "set" and
 * "show") and then checks game state, the text that "show" prints and which scene objects are
 * active. Every test starts from CSession.Boot, called directly or through a CNewGame helper that
 * stops at a later point of the new-game flow. The static helpers at the end turn scene objects
 * into checks or commands: Active and Lit read whether objects are active, Cards lists the
 * equipment cards on show, Click builds an indexed click line for one card, and Sounds runs a line
 * and reports whether a given effect played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game from the main menu to the first card: difficulty, intro comic, character creation,
/// starting kit, opening tutorials and the first card dealt.
/// </summary>
public class CNewGameTests
{
	/// <summary>
	/// On the last comic scene this same button is labelled Continue, and clicking it enters the
	/// game.
	/// </summary>
	const string Next = "click MotionComic/ScreenLayer/Anchor - BottomRight/Button_NextScene";
	/// <summary>
	/// A prefix completed with a category button name, e.g. Category + "Button_Gun".
	/// </summary>
	const string Category = "click Equipment/EquipmentCards/Anchor - Center/";

	/// <summary>
	/// The Hard button creates a GD_Classic game, and each row pairs a difficulty with the
	/// endurance dice string stored in the player's first stat entry.
	/// </summary>
	[Theory]
	[InlineData("Button_Easy", EGameDifficulty.GD_Easy, "1d6+18")]
	[InlineData("Button_Medium", EGameDifficulty.GD_Medium, "3d6+6")]
	[InlineData("Button_Hard", EGameDifficulty.GD_Classic, "4d6")]
	public void DifficultyButtonCreatesTheGameAndLoadsTheComic(string sButton, EGameDifficulty eDifficulty, string sEnduranceDice)
	{
		CSession.Boot();
		// "show" comes last, so the returned text lists the Difficulty screen reached by the two
		// clicks.
		string sShown = CSession.Do("key Space", "click MainMenu/Button_NewGame", "show");
		Assert.Contains("screen: Difficulty", sShown);
		foreach (string sKey in new[] { "Difficulty_Easy", "Difficulty_Medium", "Difficulty_Hard" })
		{
			// The labels are compared through the localisation lookup, so the test holds in any
			// language the manager loads.
			Assert.Contains(CLocalisationManager.GetText(sKey), sShown);
		}

		// No wait follows this click, so the game, both house decks and the comic must all exist
		// as soon as the click is handled.
		CSession.Do("click Difficulty/" + sButton);
		PlayerStats pPlayer = CGameManager.mpGame.mpPlayer;
		Assert.Equal(eDifficulty, CGameManager.meGameDifficulty);
		Assert.Equal(eDifficulty, pPlayer.meDifficulty);
		Assert.Equal(sEnduranceDice, pPlayer.mlStats[0]["dice"]);
		Assert.NotEmpty(CGameManager.mHouseDeck1);
		Assert.NotEmpty(CGameManager.mHouseDeck2);
		// Passes only if Engine.GetExisting finds a CMotionGraphicScreen on the MotionComic
		// object.
		Assert.NotNull(Engine.GetExisting<CMotionGraphicScreen>(GameObject.Find("MotionComic")));
	}

	[Fact]
	public void DifficultyCancelReturnsToTheMainMenu()
	{
		CSession.Boot();
		CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/Button_Cancel");

		Assert.Equal("MainMenu", CUIManager.ActiveScreen);
		// Cancelling creates no game, so mpGame stays null.
		Assert.Null(CGameManager.mpGame);
	}

	[Fact]
	public void ComicNextPlaysEachSceneThenContinueEntersTheGame()
	{
		CNewGame.ToComic(EGameDifficulty.GD_Easy);
		Transform pAnchors = GameObject.Find("MotionComic").transform.FindChild("ScreenLayer");
		GameObject pNext = pAnchors.FindChild("Anchor - BottomRight/Button_NextScene").gameObject;
		Animation pComic = GameObject.Find("Camera").transform.FindChild("Motion Graphic").animation;
		Animation pSound = GameObject.Find("SoundManager").animation;
		// ToComic's 0.1 second wait lets the first scene end, so scenes 02 to 05 follow; each pass
		// checks Next after 0.03 seconds, then waits 0.1 more so the scene ends and Next shows
		// again.
		for (int i = 2; i <= 5; i++)
		{
			Assert.True(Active<UIButton>(pNext), "Next shows once the scene has ended");
			CSession.Do(Next);
			// The camera's Motion Graphic and the SoundManager must both be playing the clip with
			// the scene's name, e.g. "Scene 03" when i is 3.
			Assert.True(pComic.IsPlaying("Scene 0" + i) && pSound.IsPlaying("Scene 0" + i), "Scene 0" + i);
			CSession.Do("wait 0.03");
			Assert.False(Active<UIButton>(pNext), "Next hides while the scene plays");
			CSession.Do("wait 0.1");
		}

		// After the fifth scene, Next carries the label Continue and Skip is inactive, so Next is
		// the only way into the game.
		Assert.Equal("Continue", pNext.transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.False(Active<UIButton>(pAnchors.FindChild("Anchor - BottomLeft/Button_SkipComic").gameObject));
		CSession.Do(Next);
		Assert.Equal("Game", CUIManager.ActiveScreen);
	}

	[Fact]
	public void SkipComicEntersTheGameAtOnce()
	{
		CNewGame.ToComic(EGameDifficulty.GD_Easy);
		CSession.Do(CNewGame.Skip);

		Assert.Equal("Game", CUIManager.ActiveScreen);
	}

	[Fact]
	public void LowPerformanceComicEntersTheGameWhenItsAnimationEnds()
	{
		CSession.Boot();
		// The scene name is set before the difficulty click, so that click loads the
		// low-performance comic, which carries a MotionComic component.
		CSceneManager.mComicScene = "MotionComic Low Performance";
		CSession.Do("key Space", "click MainMenu/Button_NewGame", "click Difficulty/Button_Easy");
		Assert.NotNull(Engine.GetExisting<MotionComic>(GameObject.Find("MotionComic")));

		CSession.Do("wait 0.1");
		Assert.Equal("Game", CUIManager.ActiveScreen);
	}

	[Fact]
	public void CharacterCreationRollsAndWritesTheSevenStats()
	{
		string sShown = CNewGame.ToCharacterCreation(EGameDifficulty.GD_Easy) + CSession.Do("show");
		Assert.Contains("overlays: UIScreen, MessageBox", sShown);
		Assert.Contains("Text_General: " + CLocalisationManager.GetText("CharCreation_Start"), sShown);
		Assert.Contains("Button_1/Text_Button: " + CLocalisationManager.GetText("PlayerAction_Confirm"), sShown);

		CGame pGame = CGameManager.mpGame;
		PlayerStats p = pGame.mpPlayer;
		// Indexes match lStats; the seventh stat, equipment points, has no HUD glow, so its entry
		// is null and the Lit check is skipped.
		string[] lGlows = { "Anchor - BottomRight/Endurance", "Anchor - Top/Wounds", "Anchor - Top/HtH", "Anchor - Top/Marksman", "Anchor - Top/Reflex", "Anchor - TopLeft/Skill", null };
		// The skill is compared as its enum value plus one, because a skill roll of 1 gives the
		// first ESkillType.
		Func<int>[] lStats = { () => p.mnEndurance, () => p.mnWoundsMax, () => p.mnHtH, () => p.mnMarksman, () => p.mnReflex, () => (int)p.meSkill + 1, () => p.mnEquipmentPoints };
		// Per stat, the first Hud(1) moves the glow to stat i, the second throws the dice, and the
		// 2.5 second wait lets the roll settle before the stat is read.
		for (int i = 0; i < 7; i++)
		{
			CSession.Do(CNewGame.Hud(1));
			Assert.Equal(EGameState.GS_StatStart, pGame.meGameState);
			Assert.True(lGlows[i] == null || Lit(lGlows[i]), lGlows[i]);
			// The message argument is evaluated even when i is 0, so Math.Max keeps the index at 0
			// rather than -1.
			Assert.True(i == 0 || !Lit(lGlows[i - 1]), lGlows[Math.Max(i - 1, 0)]);

			CSession.Do(CNewGame.Hud(1));
			// The dice are told apart from other rolled objects by their grandparent's name.
			Assert.Contains(CGameManager.DiceRolled, t => t.parent.parent.gameObject.name == "Object_DiceRoll");
			CSession.Do("wait 2.5");
			int nRoll = pGame.mnPlayerVar;
			// Only Marksman (i == 3) is stored after conversion by GetMarksmanValueFromDice; the
			// other six equal the raw roll left in mnPlayerVar.
			Assert.Equal(i == 3 ? CStatsManager.GetMarksmanValueFromDice(nRoll) : nRoll, lStats[i]());
		}

		// One more Hud(1) after the seventh roll ends character creation and writes all stats to
		// the HUD.
		sShown = CSession.Do(CNewGame.Hud(1), "wait 0.2", "show");
		Assert.Equal(EGameState.GS_StatEnd, pGame.meGameState);
		Assert.Contains("Text_Endurance: " + p.mnEndurance + "\n", sShown);
		Assert.Contains("Text_Wounds: " + p.mnWounds + "/" + p.mnWoundsMax + "\n", sShown);
		Assert.Contains("Text_HtH: " + p.mnHtH + "\n", sShown);
		// A positive Marksman is shown with a plus sign, e.g. 2 as "+2", while 0 shows as "0".
		Assert.Contains("Text_Marksman: " + (p.mnMarksman > 0 ? "+" : "") + p.mnMarksman + "\n", sShown);
		Assert.Contains("Text_Reflex: " + p.mnReflex + "\n", sShown);
		Assert.Contains("Text_Skill: " + CLocalisationManager.GetText(p.meSkill.ToString()) + "\n", sShown);
		Assert.Contains("Button_1/Text_Button: " + CLocalisationManager.GetText("PlayerAction_Equipment"), sShown);
	}

	/// <summary>
	/// Each row gives the forced skill roll, the PlayerStats field it raises and the largest gain
	/// allowed; e.g. roll 4 may add 1 to 6 Endurance.
	/// </summary>
	[Theory]
	[InlineData(1, "mnHtH", 1)]
	[InlineData(2, "mnReflex", 1)]
	[InlineData(3, "mnMarksman", 1)]
	[InlineData(4, "mnEndurance", 6)]
	public void SkillRollGivesTheSkillAndItsEffect(int nRoll, string sStat, int nMaxGain)
	{
		CNewGame.ToCharacterCreation(EGameDifficulty.GD_Easy);
		// The first five stats are rolled, in the middle of their ranges; the skill roll comes out as given.
		CGame pGame = CGameManager.mpGame;
		pGame.Endurance = 20;
		pGame.HtH = 9;
		pGame.Marksman = 0;
		pGame.Reflex = 8;
		pGame.mnStatVar = 5;
		pGame.mpPlayer.mlStats[5]["dice"] = nRoll.ToString();
		// GetField(string) finds public fields only, so sStat must name a public field of
		// PlayerStats or pField is null.
		System.Reflection.FieldInfo pField = typeof(PlayerStats).GetField(sStat);
		int nBefore = (int)pField.GetValue(pGame.mpPlayer);

		// The first click brings up the skill roll and the second throws it.
		string sShown = CSession.Do(CNewGame.Hud(1), CNewGame.Hud(1), "wait 0.5", "show");
		// ESkillType counts from zero, so roll 1 gives value 0.
		ESkillType eSkill = (ESkillType)(nRoll - 1);
		Assert.Equal(eSkill, pGame.mpPlayer.meSkill);
		Assert.InRange((int)pField.GetValue(pGame.mpPlayer) - nBefore, 1, nMaxGain);
		Assert.Contains("Text_General: " + CLocalisationManager.GetText("CharCreation_" + eSkill), sShown);
	}

	[Fact]
	public void StartingKitIsBoughtWithPointsAndCommittedOnFinish()
	{
		// ToEquipment leaves the Equipment screen in point mode with the Laser Lance already
		// chosen.
		string sShown = CNewGame.ToEquipment(EGameDifficulty.GD_Easy) + CSession.Do("show");
		CEquipmentScreen pScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
		Assert.Contains("screen: Equipment", sShown);
		Assert.True(pScreen.PointSelection);
		Assert.Equal(new[] { "Item_LaserLance_Name" }, pScreen.SelectedEquipment.ConvertAll(e => e.Name));

		CGame pGame = CGameManager.mpGame;
		int nPoints = pGame.EquipmentPoints;
		// The centre node stands left of the cards, where the held card slides and stops.
		CSession.Do("set Equipment/EquipmentCards/Anchor - Center/Card_Nodes/Node_Card_Center Transform localPosition -7.1,0.2,0");
		CSession.Do(Category + "Button_Gun");
		EquipmentCard pGun = Cards()[0];
		string sGun = pGun.mpStatsCard.mpEquipment.Name;
		// The line gets a " 1.5" suffix, which the assert message reads as holding the click for
		// 1.5 seconds, long enough to enlarge the card.
		Assert.True(Sounds("SFX_Select", Click(pGun) + " 1.5"));
		Assert.True(pGun.bScaled, "held over a second, the card is enlarged");
		// The two second wait lets the enlarged card slide and stop at the centre node moved to x
		// = -7.1 above.
		CSession.Do("wait 2");
		Assert.False(pGun.mbScaling, "the enlarged card stops at the centre");
		Assert.Equal(-7.1f, pGun.transform.position.x);
		// On Easy the cards are face up already: there is nothing to reveal.
		CSession.Do("click Equipment/EquipmentCards/Anchor - Bottom/Button_BuyReveal");
		// No Confirm overlay opening on Easy is what shows the reveal was not offered.
		Assert.DoesNotContain("Confirm", CUIManager.ActiveOverlays);

		CSession.Do(CNewGame.Continue);
		Assert.Equal("Game", CUIManager.ActiveScreen);
		CSession.Do(CNewGame.Hud(2), "wait 0.2");
		// Only the gun's 3 points come off the count read when the screen opened.
		Assert.Equal(nPoints - 3, pGame.EquipmentPoints);
		// The committed kit keeps the order of choice: Laser Lance first, then the gun.
		Assert.Equal(new[] { "Item_LaserLance_Name", sGun }, pGame.mpPlayer.mpEquipment.ConvertAll(w => w.mpEquipment.Name));
	}

	[Fact]
	public void CategoryButtonsShowTheirCards()
	{
		CNewGame.ToEquipment(EGameDifficulty.GD_Easy);
		// Each entry is "button:code", e.g. "Heavy:W" clicks Button_Heavy and expects every card
		// shown to have code W.
		foreach (string sCategory in new[] { "HTH:H", "Gun:G", "Heavy:W", "Device:D", "Clothing:C", "Special:S" })
		{
			CSession.Do(Category + "Button_" + sCategory.Split(':')[0]);
			List<EquipmentCard> lCards = Cards();
			Assert.NotEmpty(lCards);
			Assert.All(lCards, c => Assert.Equal(sCategory.Split(':')[1], c.mpStatsCard.mpEquipment.Code));
		}
	}

	[Fact]
	public void CardsThatDoNotFitAreRefusedAndAChosenCardIsDropped()
	{
		CNewGame.ToEquipment(EGameDifficulty.GD_Easy);
		CGame pGame = CGameManager.mpGame;
		CEquipmentScreen pScreen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>();
		CSession.Do(Category + "Button_Gun");
		List<EquipmentCard> lGuns = Cards();
		// A gun costs 3 points.
		pGame.EquipmentPoints = 2;
		// With 2 points the 3-point gun is refused and the fail sound plays.
		Assert.True(Sounds("SFX_Fail", Click(lGuns[0])));
		pGame.EquipmentPoints = 30;
		Assert.True(Sounds("SFX_Select", Click(lGuns[0])));
		// With points to spare a second gun is still refused: only one gun may be chosen.
		Assert.True(Sounds("SFX_Fail", Click(lGuns[1])), "a second gun");
		CSession.Do(Category + "Button_Heavy");
		List<EquipmentCard> lHeavies = Cards();
		Assert.True(Sounds("SFX_Select", Click(lHeavies[0])));
		Assert.True(Sounds("SFX_Fail", Click(lHeavies[1])), "a second heavy weapon");
		// The Laser Lance, the gun and the heavy weapon.
		Assert.Equal(3, pScreen.SelectedEquipment.Count);

		// Nine devices more make twelve items: a thirteenth is taken, a fourteenth is not.
		pScreen.SelectedEquipment.AddRange(CStatsManager.GetEquipment.FindAll(e => e.Code == "D").GetRange(0, 9));
		// The nine devices were added straight to the list, without clicks, bringing the count to
		// twelve before the blade is clicked.
		CSession.Do(Category + "Button_HTH");
		List<EquipmentCard> lBlades = Cards();
		Assert.True(Sounds("SFX_Select", Click(lBlades[0])));
		Assert.True(Sounds("SFX_Fail", Click(lBlades[1])), "a fourteenth item");
		Assert.Equal(13, pScreen.SelectedEquipment.Count);

		int nCost = pScreen.CurrentCost;
		// Clicking a chosen card drops it and plays the deselect sound; the cost falls by the
		// blade's 2 points.
		Assert.True(Sounds("SFX_DeSelect", Click(lBlades[0])));
		Assert.Equal(12, pScreen.SelectedEquipment.Count);
		Assert.Equal(nCost - 2, pScreen.CurrentCost);
	}

	[Fact]
	public void MediumRevealAsksThenTurnsTheCardsForTwoPoints()
	{
		// On Medium the cards start face down, so the reveal can be bought.
		CNewGame.ToEquipment(EGameDifficulty.GD_Medium);
		CGame pGame = CGameManager.mpGame;
		int nPoints = pGame.EquipmentPoints;
		Assert.False(pGame.CardsRevealed);

		string sShown = CSession.Do("click Equipment/EquipmentCards/Anchor - Bottom/Button_BuyReveal", "show");
		Assert.Contains(CLocalisationManager.GetText("Reveal_Warning"), sShown);
		// Yes turns the cards, takes 2 points and closes the Confirm overlay.
		CSession.Do("click Confirm/GUILayer/Anchor - Center/Overwrite/Button_Yes");
		Assert.True(pGame.CardsRevealed);
		Assert.Equal(nPoints - 2, pGame.EquipmentPoints);
		Assert.DoesNotContain("Confirm", CUIManager.ActiveOverlays);
	}

	[Fact]
	public void FinishWithTheBeaconAsksWhichWeaponTakesIt()
	{
		CNewGame.ToEquipment(EGameDifficulty.GD_Easy);
		CGame pGame = CGameManager.mpGame;
		// SelectedEquipment is read once; adding to it puts the CATS beacon and a submachine gun
		// in the kit without clicks.
		List<StatsEquipmentBase> lChosen = CUIManager.GetScreen("Equipment").GetComponent<CEquipmentScreen>().SelectedEquipment;
		lChosen.Add(CStatsManager.GetEquipmentByName("Item_CATS_Name"));
		lChosen.Add(CStatsManager.GetEquipmentByName("Item_SubmachineGun_Name"));

		string sShown = CSession.Do(CNewGame.Continue, CNewGame.Hud(2), "wait 0.2", "show");
		Assert.Equal(EGameState.GS_AttachCATS, pGame.meGameState);
		Assert.Contains("screen: EquipmentSelection", sShown);
		Assert.Contains(CLocalisationManager.GetText("EquipmentSelect_CATS"), sShown);
		// Assert.Single requires exactly one card on the selection screen and returns it for the
		// click.
		EquipmentCard pGun = Assert.Single(Cards());

		CSession.Do(Click(pGun), "click EquipmentSelection/EquipmentCards/Anchor - BottomRight/Button_Continue", "wait 0.2");
		// The chosen gun carries the beacon once Continue is pressed.
		Assert.True(pGame.Equipment.Find(w => w.mpEquipment.Name == "Item_SubmachineGun_Name").mbCats);
		Assert.Equal(EGameState.GS_PreAction, pGame.meGameState);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OpeningTutorialsShowOneAfterAnotherOnlyWhenReplayIsOn(bool bReplay)
	{
		// bReplay sets CGameManager.mbReplayTutorial through ToEquipment, so the opening tutorials
		// appear only when it is true.
		CNewGame.ToEquipment(EGameDifficulty.GD_Easy, bReplay);
		CSession.Do(CNewGame.Continue, CNewGame.Hud(2), "wait 0.2");
		Transform pBoxes = GameObject.Find("UI Root (2D)").transform.FindChild("2D Camera/TutorialOverlay/GUILayer/Anchor - Center");
		// The loop runs only with replay on, checking tutorials 1 to 6 and their boxes
		// TutorialBoxOverlay01 to TutorialBoxOverlay06 in turn.
		for (int i = 1; bReplay && i <= 6; i++)
		{
			string sShown = CSession.Do("show");
			Assert.Contains("Text_General: " + CLocalisationManager.GetText("Tutorial_NewGame" + i + "Message"), sShown);
			Assert.Contains("Button_1/Text_Button: " + CLocalisationManager.GetText("PlayerAction_Accept"), sShown);
			Assert.True(Active<UISprite>(pBoxes.FindChild("TutorialBoxOverlay0" + i).gameObject), "box " + i);
			CSession.Do(CNewGame.Hud(1), "wait 0.2");
		}

		Assert.Equal(EGameState.GS_PreAction, CGameManager.mpGame.meGameState);
		// The first and last opening tutorials are marked complete only when they were shown.
		Assert.Equal(bReplay, CGameManager.GetTutorialComplete(ETutorial.T_Start1));
		Assert.Equal(bReplay, CGameManager.GetTutorialComplete(ETutorial.T_Start6));
		// With replay off, the short-circuit skips the box check.
		Assert.True(!bReplay || !Active<UISprite>(pBoxes.gameObject), "the last box is dismissed");
	}

	[Fact]
	public void FirstCardIsDealtFaceDownWithItsAnnouncement()
	{
		CNewGame.ToFirstCard(EGameDifficulty.GD_Easy);
		string sShown = CSession.Do("show");
		CGame pGame = CGameManager.mpGame;
		Assert.Equal(EGameState.GS_PreAction, pGame.meGameState);
		// The dealt card is the very object on top of the current deck.
		Assert.Same(pGame.mlCurrentDeck[0], pGame.mpHouseCard.mpStatsCard);
		// The announcement is one of four texts; the test passes if any one of them, with deck
		// One, card 1 and the deck's size filled in, was shown.
		Assert.Contains(new[] { 1, 2, 3, 4 }, n => sShown.Contains("Text_General: " + CLocalisationManager.GetText("Announcement_DefaultText" + n)
			.Replace("%deckNumber", "One").Replace("%cardCurrent", "1").Replace("%cardTotal", pGame.mlCurrentDeck.Count.ToString())));
		Assert.Contains("Clock/Text_Time: 60:00", sShown);
		// The Equipment button is enabled on the first card, and the click below opens
		// EquipmentSelection.
		Assert.DoesNotContain("disabled UIScreen/GUILayer/Anchor - TopRight/Button_Equipment", sShown);

		CSession.Do("click UIScreen/GUILayer/Anchor - TopRight/Button_Equipment");
		Assert.Equal("EquipmentSelection", CUIManager.ActiveScreen);
	}

	/// <summary>
	/// Whether the object is active in the scene: Unity finds components on active objects only.
	/// </summary>
	static bool Active<T>(GameObject pObject) where T : Component
	{
		T pComponent = pObject.GetComponent<T>();
		// An object without a T gives a null component, which is never in the array, so the result
		// is false.
		return Array.IndexOf(UnityEngine.Object.FindObjectsOfType(typeof(T)), pComponent) >= 0;
	}

	/// <summary>
	/// Whether the HUD highlights that stat.
	/// </summary>
	static bool Lit(string sStat)
	{
		// The glow sits under GUILayer at the stat's path, e.g. "Anchor - Top/HtH" looks up
		// "GUILayer/Anchor - Top/HtH/Glow".
		return Active<UISprite>(CUIManager.GetOverlay("UIScreen").transform.FindChild("GUILayer/" + sStat + "/Glow").gameObject);
	}

	/// <summary>
	/// The equipment cards on show.
	/// </summary>
	static List<EquipmentCard> Cards()
	{
		// FindObjectsOfType returns active cards only, so these are the cards of the category on
		// show, in the order Unity returns them.
		return new List<EquipmentCard>((EquipmentCard[])UnityEngine.Object.FindObjectsOfType(typeof(EquipmentCard)));
	}

	/// <summary>
	/// The click on that card, by its place among the cards under its screen.
	/// </summary>
	static string Click(EquipmentCard pCard)
	{
		Transform pScreen = pCard.transform.parent;
		int nIndex = 0;
		foreach (Transform pChild in pScreen)
		{
			if (pChild == pCard.transform)
			{
				break;
			}
			// Only earlier siblings with the card's own name are counted, so the third same-named
			// card gets [2] whatever other objects lie between.
			nIndex += pChild.gameObject.name == pCard.gameObject.name ? 1 : 0;
		}
		// The path holds only the parent's name and the card's name, e.g. "click Parent/Card[2]".
		return "click " + pScreen.gameObject.name + "/" + pCard.gameObject.name + "[" + nIndex + "]";
	}

	/// <summary>
	/// Runs the line and tells whether it played the sound (its source held on until looked at).
	/// </summary>
	static bool Sounds(string sSFX, string sLine)
	{
		AudioSource pSource = GameObject.Find("sfx_" + sSFX).GetComponent<AudioSource>();
		// Looping keeps the source playing after the line runs, even if the clip is short or
		// blank, and the Stop before it clears any earlier play so only this line counts.
		pSource.loop = true;
		pSource.Stop();
		CSession.Do(sLine);
		bool bPlayed = pSource.isPlaying;
		// Looping is turned off and the source stopped, so the next check starts from silence.
		pSource.loop = false;
		pSource.Stop();
		return bPlayed;
	}
}
