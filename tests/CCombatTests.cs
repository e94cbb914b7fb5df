using System;
using System.Reflection;
using Xunit;

/// <summary>
/// Playing the cards, first half: turning a card, what can be done before it is turned, picking a
/// target among several enemies, and the fights: hand to hand, shooting, the lucky shot, melee
/// tools, hiding and escaping. Each test deals its card on top of a new game, then plays it
/// through the host's commands; the seed set after the deal fixes the dice that follow.
/// </summary>
public class CCombatTests
{
	private const string ItemContinue = "click \"EquipmentSelection/EquipmentCards/Anchor - BottomRight/Button_Continue\"";
	private const string CardContinue = "click \"CardSelect/GUILayer/Anchor - BottomRight/Button_Continue\"";

	/// <summary>
	/// Plays a new game to its first card, then deals the card with that UID face down in its place,
	/// hands the player the items named, and seeds the dice for what follows. Tutorials are off.
	/// </summary>
	private static CGame Deal(string sUID, int nSeed, params string[] aItems)
	{
		CGame pGame = CNewGame.Equip(1, aItems);
		CNewGame.Top(sUID);
		UnityEngine.Random.seed = nSeed;
		return pGame;
	}

	/// <summary>The labels of the four HUD action buttons, as show prints them, each ended by '|'.</summary>
	private static string Buttons(string sShown)
	{
		string sButtons = "";
		foreach (string sLine in sShown.Split('\n'))
		{
			if (sLine.Contains("Buttons/Button_"))
			{
				sButtons += sLine.Substring(sLine.IndexOf(": ") + 2).Trim() + "|";
			}
		}
		return sButtons;
	}

	/// <summary>
	/// Plays the steps through the host's commands: "card" clicks the house card, "pick" clicks the
	/// card the EquipmentSelection screen shows first and continues, any other step presses the HUD
	/// action with that label. Returns what the session printed, which must hold no fault.
	/// </summary>
	private static string Play(params string[] aSteps)
	{
		string sOut = "";
		foreach (string sStep in aSteps)
		{
			string sShown = CSession.Do("wait 1", "show");
			if (sStep == "card")
			{
				sOut += CSession.Do(CNewGame.Card, "wait 1");
			}
			else if (sStep == "pick")
			{
				int nStart = sShown.IndexOf("EquipmentSelection/Card_Equip_Parent(Clone)[");
				Assert.True(nStart >= 0, "no item offered:\n" + sShown);
				sOut += CSession.Do("click " + sShown.Substring(nStart, sShown.IndexOf(']', nStart) + 1 - nStart), ItemContinue, "wait 3");
			}
			else
			{
				int nButton = Array.IndexOf(Buttons(sShown).Split('|'), sStep) + 1;
				Assert.True(nButton > 0, sStep + " is not offered:\n" + sShown);
				sOut += CSession.Do(CNewGame.Hud(nButton), "wait 3");
			}
		}
		Assert.DoesNotContain("Exiting From Catch", sOut);
		return sOut;
	}

	/// <summary>The uses left on the player's item of that name; -1 once it is gone.</summary>
	private static int Uses(CGame pGame, string sItem)
	{
		WeaponInfo pItem = pGame.Equipment.Find(e => e.mpEquipment.Name == sItem);
		return pItem == null ? -1 : pItem.mnWeaponUses;
	}

	/// <summary>The text of a key up to its first placeholder.</summary>
	private static string Text(string sKey)
	{
		return CLocalisationManager.GetText(sKey, CLocalisationManager.ETextType.EAllText).Split('%')[0];
	}

	[Fact]
	public void RevealTurnsTheCardCostsHalfAnHourAppliesItsEncounterAndOffersItsActions()
	{
		CGame pGame = Deal("Rats01", 1);
		int nTime = pGame.GameTime;

		string sShown = CSession.Do(CNewGame.Card, "wait 1", "show");

		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
		Assert.Equal(nTime - 1, pGame.GameTime);
		// The rat pack's encounter effect: -1 to shoot at it.
		Assert.Equal(-1, pGame.mnMarksCombat);
		Assert.Equal("Fight|||", Buttons(sShown).Substring(0, 8));
		Assert.DoesNotContain("Exiting From Catch", sShown);
	}

	[Theory]
	// Seed 1: the grenade's d6 is 2 or more, it kills the zombie (its bypass value scores).
	[InlineData("Zombie01", "Item_Grenade_Name", 1, EGameState.GS_EndCard, 1, 2, 0)]
	// Seed 14: the grenade's d6 is a 1: it is spent for nothing, half an hour goes, the card waits.
	[InlineData("Zombie01", "Item_Grenade_Name", 14, EGameState.GS_PreAction, 1, 0, 0)]
	// The jetpack skips this card and the one behind it, which goes to the discards.
	[InlineData("Zombie01", "Item_Jetpack_Name", 1, EGameState.GS_EndCard, 1, 0, 1)]
	// The rope takes the player past a pit, for the trap score, at the rope's half hour more.
	[InlineData("Pit01", "Item_Rope_Name", 1, EGameState.GS_EndCard, 2, 5, 0)]
	public void UseItemBeforeTurningAppliesTheItemsBackEffect(string sUID, string sItem, int nSeed, EGameState eState, int nTimeSpent, int nScore, int nSkipped)
	{
		CGame pGame = Deal(sUID, nSeed, sItem);
		int nTime = pGame.GameTime, nUses = Uses(pGame, sItem), nDiscards = pGame.mlCurrentDiscard.Count;

		Play("Use Item", "pick");

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(nTime - nTimeSpent, pGame.GameTime);
		Assert.Equal(nScore, pGame.GameScore);
		Assert.Equal(nUses == 1 ? -1 : nUses - 1, Uses(pGame, sItem));
		Assert.Equal(nDiscards + nSkipped, pGame.mlCurrentDiscard.Count);
		if (eState == EGameState.GS_PreAction)
		{
			// The spent grenade was the only item for the card: Use Item is no longer offered.
			Assert.DoesNotContain("Use Item|", Buttons(CSession.Do("wait 1", "show")));
		}
	}

	[Fact]
	public void PeekShowsTheNextCardsOnCardSelectAndLeavesTheCardFaceDown()
	{
		CGame pGame = Deal("Zombie01", 1, "Item_RemoteCamera_Name");
		int nTime = pGame.GameTime;

		Play("Use Item");
		// The camera fits the card both by its type and by its back ("All"): it is offered once.
		Assert.DoesNotContain("Card_Equip_Parent(Clone)[1]", CSession.Do("wait 1", "show"));
		Play("pick");
		string sShown = CSession.Do("show");

		Assert.Contains("screen: CardSelect", sShown);
		string sCards = string.Join("\n", Array.FindAll(sShown.Split('\n'), l => l.Contains("CardSelect/Card_House_Parent")));
		for (int i = 0; i < 2; i++)
		{
			Assert.Contains(": " + CLocalisationManager.GetText(pGame.mlCurrentDeck[i].Name), sCards);
		}
		CSession.Do(CardContinue, "wait 1");
		Assert.Equal("Game", CUIManager.ActiveScreen);
		Assert.Equal(EGameState.GS_PreAction, pGame.GameState);
		Assert.Equal(nTime, pGame.GameTime);
		Assert.Equal(1, Uses(pGame, "Item_RemoteCamera_Name"));
	}

	[Theory]
	[InlineData(false, "Bypass")]
	[InlineData(true, "Climb")]
	public void BypassInAPassageOrClimbOnAnElevatorPassesTheCardUnturned(bool bClimber, string sAction)
	{
		CGame pGame = Deal(bClimber ? "Zombie02" : "Zombie01", 1);
		if (bClimber)
		{
			pGame.mpPlayer.meSkill = ESkillType.ST_Climbing;
		}
		else
		{
			pGame.BypassRounds = 2;
		}
		pGame.GameState = EGameState.GS_SetCard;
		int nTime = pGame.GameTime;

		Play(sAction);

		Assert.Equal(EGameState.GS_EndCard, pGame.GameState);
		Assert.Equal(nTime, pGame.GameTime);
		Assert.Equal(0, pGame.GameScore);
	}

	[Fact]
	public void SeveralEnemiesAcceptOpensCardSelectWhereTheClickedCardBecomesTheTarget()
	{
		CGame pGame = Deal("Zombie02", 1);

		// The horde brings a wandering zombie along.
		Play("card");
		Assert.Equal(EGameState.GS_SelectEnemy, pGame.GameState);
		Assert.Equal(2, pGame.mlCurrentCombat.Count);
		Play("Accept");
		string sBefore = CSession.Do("show");
		CSession.Do("click CardSelect/Card_House_Parent(Clone)[1]");
		string sAfter = CSession.Do("show");
		CSession.Do(CardContinue, "wait 1");

		Assert.Contains("disabled CardSelect/GUILayer/Anchor - BottomRight/Button_Continue", sBefore);
		Assert.DoesNotContain("disabled CardSelect/GUILayer/Anchor - BottomRight/Button_Continue", sAfter);
		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
		Assert.Equal("Wandering01", pGame.mpCurrentCombat.Identifier);

		// Beaten, it leaves one enemy, whom Accept picks at once.
		Play("Fight", "Next", "Accept");
		Assert.Equal("Game", CUIManager.ActiveScreen);
		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
		Assert.Equal("Zombie02", pGame.mpCurrentCombat.Identifier);
	}

	[Fact]
	public void HandToHandWithAMeleeWeaponBeatsTheEnemyForItsCombatValue()
	{
		// Seed 1: the zombie rolls 5 (12 in all); the player's roll beats the difference.
		CGame pGame = Deal("Zombie01", 1, "Item_Machete_Name");
		pGame.HtH = 7;

		Play("card", "Fight", "pick");
		Assert.Contains("hand-to-hand of 9", CSession.Do("show"));
		Play("Roll");

		Assert.Equal(EGameState.GS_EndCard, pGame.GameState);
		Assert.Equal(5, pGame.GameScore);
		Assert.Empty(pGame.mlCurrentCombat);
	}

	[Theory]
	// Seed 8: the zombie wins the roll: wounds, then the next round, where Escape is offered.
	[InlineData("Zombie01", null, 7, 8, "Roll", EGameState.GS_Responce, true)]
	// Seed 2: both sides score the same: a draw, and with a gun the lucky shot is offered.
	[InlineData("Zombie01", "Item_SubmachineGun_Name", 7, 2, "Roll", EGameState.GS_ResponceLucky, false)]
	// Beaten in hand to hand, the slime (here at once: Next) and the Darkness are only overpowered,
	// and a weapon that can hurt them (the rocket launcher, the starting Laser Lance) offers the
	// lucky shot.
	[InlineData("Slime01", "Item_RPG_Name", 13, 1, "Next", EGameState.GS_ResponceLucky, false)]
	[InlineData("Darkness01", null, 13, 1, "Roll", EGameState.GS_ResponceLucky, false)]
	public void HandToHandLossDrawAndOverpower(string sUID, string sItem, int nHtH, int nSeed, string sRoll, EGameState eState, bool bWounded)
	{
		CGame pGame = sItem == null ? Deal(sUID, nSeed) : Deal(sUID, nSeed, sItem);
		pGame.HtH = nHtH;
		int nWounds = pGame.Wounds;

		Play("card", "Fight", sRoll);

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(bWounded, pGame.Wounds < nWounds);
		Assert.Equal(0, pGame.GameScore);
		Assert.Equal(sUID, pGame.mpCurrentCombat.Identifier);
		if (bWounded)
		{
			Assert.Contains("Escape|", Buttons(CSession.Do("wait 1", "show")));
		}
	}

	[Fact]
	public void ShootPassesTheReflexRollThenHitsSpendingAUseAndDestroyingTheCard()
	{
		// Seed 1: reflex 5 against 11, then 7 + 1 against the gun's 6 for a zombie.
		CGame pGame = Deal("Zombie01", 1, "Item_SubmachineGun_Name");

		Play("card", "Shoot", "pick", "Roll", "Roll");

		Assert.Equal(EGameState.GS_EndCard, pGame.GameState);
		Assert.Equal(5, pGame.GameScore);
		Assert.Equal(5, Uses(pGame, "Item_SubmachineGun_Name"));
	}

	[Theory]
	// Seed 3: with reflex 6, the reflex roll (7) fails: no shot, and no use spent.
	[InlineData("Zombie01", "Item_SubmachineGun_Name", 3, 6, 1, "Roll", EGameState.GS_Responce, 6)]
	// Seed 5: the reflex roll passes, the shot misses.
	[InlineData("Zombie01", "Item_SubmachineGun_Name", 5, 11, 1, "Roll,Roll", EGameState.GS_Responce, 5)]
	// A locked door takes no reflex roll; seed 3 breaks the lock.
	[InlineData("Door01", "Item_SubmachineGun_Name", 3, 11, 1, "Roll", EGameState.GS_EndCard, 5)]
	// Need below 3: a sure hit. Need above 12: a sure miss. Both only show Next.
	[InlineData("Zombie01", "Item_RPG_Name", 1, 11, 3, "Roll,Next", EGameState.GS_EndCard, 0)]
	[InlineData("Rats01", "Item_Knife_Name", 1, 11, -2, "Roll,Next", EGameState.GS_Responce, 0)]
	public void ShootBranches(string sUID, string sItem, int nSeed, int nReflex, int nMarksman, string sRolls, EGameState eState, int nUsesLeft)
	{
		CGame pGame = Deal(sUID, nSeed, sItem);
		pGame.Reflex = nReflex;
		pGame.Marksman = nMarksman;

		Play("card", "Shoot", "pick");
		Play(sRolls.Split(','));

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(nUsesLeft, Uses(pGame, sItem));
		Assert.Equal(eState == EGameState.GS_EndCard, pGame.mlCurrentCombat.Count == 0);
	}

	[Theory]
	// Each seed gives the d6 of the table row named (1 to 4, then 6); a CATS-fitted weapon adds 1,
	// which turns the 4 into a 5: a plain shot, here a hit.
	[InlineData(3201, false, "LuckyShot_Roll1", true, 2, EGameState.GS_Responce)]
	[InlineData(1358, false, "LuckyShot_Roll2", false, -1, EGameState.GS_Responce)]
	[InlineData(3104, false, "LuckyShot_Roll3", true, 3, EGameState.GS_Responce)]
	[InlineData(1261, false, "LuckyShot_Roll4", false, 2, EGameState.GS_Responce)]
	[InlineData(1261, true, "LuckyShot_Roll5", false, 2, EGameState.GS_EndCard)]
	[InlineData(1455, false, "LuckyShot_Roll5", false, 2, EGameState.GS_EndCard)]
	public void LuckyShotRollsOneDiePlusModifiersOnTheTable(int nSeed, bool bCats, string sKey, bool bWounded, int nUsesLeft, EGameState eState)
	{
		CGame pGame = Deal("Slime01", 1, "Item_Flamethrower_Name");
		pGame.Equipment.Find(e => e.mpEquipment.Name == "Item_Flamethrower_Name").mbCats = bCats;
		int nWounds = pGame.Wounds;
		Play("card", "Fight", "Next", "Lucky Shot", "pick");

		UnityEngine.Random.seed = nSeed;
		Play("Roll");

		Assert.Contains(Text(sKey), CSession.Do("show"));
		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(bWounded, pGame.Wounds < nWounds);
		Assert.Equal(nUsesLeft, Uses(pGame, "Item_Flamethrower_Name"));
		Assert.Equal(eState == EGameState.GS_EndCard ? 8 : 0, pGame.GameScore);
	}

	[Theory]
	// Seed 2: the chainsaw's d6 is 3 or more, the zombie dies for its bypass value.
	[InlineData("Item_Chainsaw_Name", 2, EGameState.GS_EndCard, 2, 0)]
	// The stimulant adds 2 to hand to hand for this card, and the fight goes on.
	[InlineData("Item_Stimulant_Name", 1, EGameState.GS_Responce, 0, 2)]
	public void MeleeToolAppliesItsActiveEffects(string sItem, int nSeed, EGameState eState, int nScore, int nHtHModifier)
	{
		CGame pGame = Deal("Zombie01", nSeed, sItem);

		Play("card", "Use Weapon", "pick");

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(nScore, pGame.GameScore);
		Assert.Equal(nHtHModifier, pGame.HtHModifier);
	}

	[Theory]
	// Seed 6 rolls a 6: hidden, the zombie passes by for its bypass value. Seed 2 does not.
	[InlineData(6, EGameState.GS_EndCard, 2)]
	[InlineData(2, EGameState.GS_Responce, 0)]
	public void HideTakesASixWithTheHidingSkill(int nSeed, EGameState eState, int nScore)
	{
		CGame pGame = Deal("Zombie01", 1);
		pGame.mpPlayer.meSkill = ESkillType.ST_Hiding;
		Play("card");

		UnityEngine.Random.seed = nSeed;
		Play("Hide");

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(nScore, pGame.GameScore);
		Assert.DoesNotContain("Hide|", Buttons(CSession.Do("wait 1", "show")));
	}

	[Theory]
	// Seed 2 loses the first round to the zombie, seed 1 to the meat machine; seed 5 then rolls a 3
	// to escape: enough for a zombie (2 or more), not for a meat machine (6).
	[InlineData("Zombie01", 2, EGameState.GS_EndCard)]
	[InlineData("Meat01", 1, EGameState.GS_Responce)]
	public void EscapeFromTheSecondRoundNeedsTheEnemysTypeScore(string sUID, int nSeed, EGameState eState)
	{
		CGame pGame = Deal(sUID, nSeed);
		pGame.HtH = 7;
		Play("card");
		Assert.DoesNotContain("Escape|", Buttons(CSession.Do("wait 1", "show")));
		Play("Fight", "Roll");
		Assert.Equal(1, pGame.mnRound);
		int nTime = pGame.GameTime;

		UnityEngine.Random.seed = 5;
		Play("Escape");

		Assert.Equal(eState, pGame.GameState);
		Assert.Equal(eState == EGameState.GS_EndCard, pGame.GameTime < nTime);
	}

	[Fact]
	public void FirstRadiationFromAHandToHandLossShowsItsTutorialThenTheFightGoesOn()
	{
		// Seed 3: the mutant wins the round and its hit brings radiation.
		CGame pGame = Deal("Mutant01", 3);
		pGame.mbShowTutorial = true;
		pGame.HtH = 7;

		Play("card", "Accept", "Fight", "Roll");
		Assert.Equal(EGameState.GS_TutorialConfirm, pGame.GameState);
		Play("Accept");

		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
		Assert.Equal("Mutant01", pGame.mpCurrentCombat.Identifier);
		Assert.Contains("Fight|", Buttons(CSession.Do("wait 1", "show")));
	}

	[Fact]
	public void FailedEscapeStillTakesTheItemItsHitTakes()
	{
		// Seed 2: the agent wins the round; seed 1 then fails the escape (allowed here).
		CGame pGame = Deal("Agent03", 2, "Item_Rope_Name", "Item_Map_Name");
		typeof(CGame).GetField("mbCardIsEscapeable", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pGame, true);
		pGame.HtH = 7;
		Play("card", "Fight", "Roll", "pick");
		int nItems = pGame.Equipment.Count;

		UnityEngine.Random.seed = 1;
		Play("Escape");
		Assert.Equal(EGameState.GS_LoseEquipment, pGame.GameState);
		Play("pick");

		Assert.Equal(nItems - 1, pGame.Equipment.Count);
		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
	}

	[Fact]
	public void SuicideAgentLeavesTheZombieTheChainsawDrewIn()
	{
		// Seed 3: the chainsaw misses the agent and its noise draws a zombie in.
		CGame pGame = Deal("Agent07", 3, "Item_Chainsaw_Name");
		Play("card", "Use Weapon", "pick");
		Assert.Equal(2, pGame.mlCurrentCombat.Count);

		// The agent's melee blows itself up; the zombie is still to be fought.
		Play("Fight");

		Assert.Equal(EGameState.GS_SelectEnemy, pGame.GameState);
		Assert.Equal("Zombie", Assert.Single(pGame.mlCurrentCombat).Type);
	}
}
