using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing the cards, second half: traps, the other rooms, the end of a card, leaving and
/// re-entering the building, conditions and time, the inventory, dice and effects. Each test
/// plays a new game to its first card, puts the card it needs on top (as CGame.SetCard deals it)
/// and plays on through the host's commands. The opening tutorials are done by then; the
/// in-play tutorials are switched off, which rolls no dice.
/// </summary>
public class CCardPlayTests
{

	static CGame Game { get { return CGameManager.mpGame; } }

	/// <summary>The music the game last asked for.</summary>
	static object LastMusic { get { return typeof(CGame).GetField("LastMusic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); } }

	/// <summary>Deals the card with that identifier face down on top and turns it.</summary>
	static void Turn(string sUID)
	{
		CNewGame.Top(sUID);
		CSession.Do(CNewGame.Card, "wait 3");
	}

	/// <summary>Clicks the HUD's action buttons in turn, each followed by the wait its dice need.</summary>
	static string Act(params int[] lButtons)
	{
		string sOut = "";
		foreach (int i in lButtons)
		{
			sOut += CSession.Do(CNewGame.Hud(i), "wait 3");
		}
		return sOut;
	}

	/// <summary>Clicks the shown card of that item on a selection screen, then Continue unless told not to.</summary>
	static string Pick(string sItem, string sScreen = "EquipmentSelection", bool bContinue = true)
	{
		List<Object> lShown = new List<Object>(Object.FindObjectsOfType(typeof(EquipmentCard)));
		int nIndex = 0;
		foreach (Transform pCard in CUIManager.GetScreen(sScreen).transform)
		{
			if (pCard.gameObject.name != "Card_Equip_Parent(Clone)")
			{
				continue;
			}
			EquipmentCard pShown = pCard.gameObject.GetComponent<EquipmentCard>();
			if (lShown.Contains(pShown) && pShown.mpStatsCard.mpEquipment.Name == sItem)
			{
				string sCard = CSession.Do("click \"" + sScreen + "/Card_Equip_Parent(Clone)[" + nIndex + "]\"");
				return bContinue ? sCard + CSession.Do("click \"" + sScreen + "/EquipmentCards/Anchor - BottomRight/Button_Continue\"", "wait 3") : sCard;
			}
			nIndex++;
		}
		Assert.Fail(sItem + " is not shown on " + sScreen);
		return null;
	}

	/// <summary>The carried item of that name, or null.</summary>
	static WeaponInfo Carried(string sItem)
	{
		return Game.Equipment.Find(e => e.mpEquipment.Name == sItem);
	}

	// Seed 3: reflex 10 passes the pit (roll 8); at reflex 6 it fails. Seed 6 rolls the Climbing
	// skill and fails at reflex 6: the pit's Wait costs no time. The net takes effect at once.
	[Theory]
	[InlineData("Pit01", 3, 10, false, false)]
	[InlineData("Pit01", 3, 6, true, true)]
	[InlineData("Pit01", 6, 6, true, false)]
	[InlineData("Net01", 3, 10, false, true)]
	public void TrapIsContinuedWithAReflexSaveOrItsEffect(string sCard, int nSeed, int nReflex, bool bWounded, bool bTimeLost)
	{
		CNewGame.Equip(nSeed);
		CNewGame.Top(sCard);
		Game.Reflex = nReflex;
		CSession.Do(CNewGame.Card, "wait 3");
		int nWounds = Game.Wounds, nTime = Game.GameTime;

		string sOut = Act(1);
		if (Game.GameState == EGameState.GS_StartReflex)
		{
			sOut += Act(1);
		}

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Equal(bWounded, Game.Wounds < nWounds);
		Assert.Equal(bTimeLost, Game.GameTime < nTime);
		Assert.Equal(sCard == "Pit01", sOut.Contains("Reflex Test"));
	}

	// Seed 5: the toolkit opens the door (1d6:3); seed 3: it fails and the round goes on.
	[Theory]
	[InlineData(5, true)]
	[InlineData(3, false)]
	public void TrapToolAvoidsTheTrapOrCostsARound(int nSeed, bool bAvoided)
	{
		CNewGame.Equip(nSeed, "Item_Toolkit_Name");
		Turn("Door01");
		int nScore = Game.GameScore;

		Act(2);
		Pick("Item_Toolkit_Name");

		Assert.Equal(bAvoided ? EGameState.GS_EndCard : EGameState.GS_Responce, Game.GameState);
		Assert.Equal(bAvoided ? 0 : 1, Game.mnRound);
		Assert.Equal(bAvoided, Game.GameScore > nScore);
		Assert.Equal(2, Carried("Item_Toolkit_Name").mnWeaponUses);
	}

	// Seed 3: the submachine gun breaks the lock (roll 10 against 8).
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DoorIsShotOrRetraced(bool bShoot)
	{
		CNewGame.Equip(3, "Item_SubmachineGun_Name");
		CNewGame.Top("Door01");
		List<StatsCardBase> lBehind = Game.mlCurrentDeck.GetRange(1, 2);
		Game.mlCurrentDeck.RemoveRange(1, 2);
		Game.mlCurrentDiscard.AddRange(lBehind);
		CSession.Do(CNewGame.Card, "wait 3");

		if (bShoot)
		{
			Act(2);
			Pick("Item_SubmachineGun_Name");
			Act(1);
		}
		else
		{
			Act(1);
		}

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Equal(bShoot ? 5 : 6, Carried("Item_SubmachineGun_Name").mnWeaponUses);
		Assert.Equal(bShoot ? 2 : 0, Game.mlCurrentDiscard.Count);
		Assert.True(bShoot || lBehind.TrueForAll(c => Game.mlCurrentDeck.Contains(c)), "retracing puts the discards back");
		// The gun's effect, named by the data, is made from its placeholder.
		Assert.Equal(bShoot, Engine.Roots().Exists(o => o.name == "FX_Bullets(Clone)"));
	}

	// Seed 5: the rope holds (1d6:3).
	[Theory]
	[InlineData("Item_Rope_Name", ESkillType.ST_Melee, EGameState.GS_EndCard)]
	[InlineData("", ESkillType.ST_Climbing, EGameState.GS_EndCard)]
	[InlineData("", ESkillType.ST_Melee, EGameState.GS_PreAction)]
	public void ChasmIsCrossedWithAToolOrClimbingElseLeftBehind(string sItem, ESkillType eSkill, EGameState eEnd)
	{
		CNewGame.Equip(5, sItem == "" ? new string[0] : new[] { sItem });
		Game.Skill = eSkill;
		Turn("Chasm01");

		Act(1);
		if (sItem != "")
		{
			Pick(sItem);
		}

		Assert.Equal(eEnd, Game.GameState);
		// With neither, Leave Building starts the countdown and the next card is dealt.
		Assert.Equal(eEnd == EGameState.GS_PreAction, Game.ExitRounds >= 0);
	}

	// Seed 3: one zombie ambushes and is beaten.
	[Fact]
	public void AmbushIsFoughtWithTheZombiesItAdds()
	{
		CNewGame.Equip(3);
		Turn("Ambush01");

		Act(1);

		Assert.Equal(EGameState.GS_Responce, Game.GameState);
		Assert.Contains(Game.mpCurrentCombat, CStatsManager.Data.WanderingZombies);
		Act(1, 1);
		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Empty(Game.mlCurrentCombat);
	}

	// The wandering check rolls a 6 on seed 6, not on seed 3.
	[Theory]
	[InlineData("Clear01", 3, false)]
	[InlineData("Empty01", 6, true)]
	public void ClearOrEmptyRoomBringsAWanderingZombieOnASix(string sCard, int nSeed, bool bZombie)
	{
		CNewGame.Equip(nSeed);
		Turn(sCard);

		Act(1);

		Assert.Equal(bZombie ? EGameState.GS_Responce : EGameState.GS_EndCard, Game.GameState);
		Assert.Equal(bZombie, Game.mpCurrentCombat != null && Game.mpCurrentCombat.Type == "Zombie");
	}

	[Fact]
	public void FirstAidGivesAMediKit()
	{
		CNewGame.Equip(3);
		Turn("FirstAid01");

		Act(1);

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.NotNull(Carried("Item_MediKit_Name"));
	}

	// Dump01 offers a device (the flare), a clip for the gun and a refill of the spent lance.
	[Theory]
	[InlineData(1, "Item_Flare_Name", "Equipment")]
	[InlineData(2, "Item_SubmachineGun_Name", "EquipmentSelection")]
	[InlineData(3, "Item_LaserLance_Name", "EquipmentSelection")]
	public void DumpGivesAnItemAClipOrARefill(int nButton, string sItem, string sScreen)
	{
		CNewGame.Equip(3, "Item_SubmachineGun_Name");
		Carried("Item_LaserLance_Name").mnWeaponUses = 1;
		Turn("Dump01");

		Act(nButton);
		Pick(sItem, sScreen);

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		WeaponInfo pItem = Carried(sItem);
		Assert.NotNull(pItem);
		Assert.Equal(nButton == 2 ? 1 : 0, pItem.mnClips);
		Assert.Equal(pItem.mpEquipment.Uses, pItem.mnWeaponUses);
	}

	[Fact]
	public void SecretPassageBypassesTheNextCards()
	{
		CNewGame.Equip(3);
		Turn("Secret01");
		Act(1);
		int nPassage = Game.BypassRounds;
		Assert.True(nPassage >= 3, "the passage is 2d6+1 cards long");

		Act(1);
		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
		int nTime = Game.GameTime;
		Act(1);

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Equal(nTime, Game.GameTime);
		Assert.Equal(nPassage - 1, Game.BypassRounds);
		Assert.Contains("You slip past this room.", CSession.Do("show"));
	}

	[Fact]
	public void EndTurnDealsTheNextCardThenTheSecondDeckAtHalfway()
	{
		CNewGame.Equip(3);
		CNewGame.Top("Net01");
		CNewGame.Top("Net01");
		Game.mlCurrentDeck.RemoveRange(2, Game.mlCurrentDeck.Count - 2);
		CSession.Do(CNewGame.Card, "wait 3");
		Act(1, 1);
		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
		Assert.Same(CGameManager.mHouseDeck1, Game.mlCurrentDeck);
		Assert.Single(Game.mlCurrentDiscard);

		CSession.Do(CNewGame.Card, "wait 3");
		Act(1, 1);

		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
		Assert.True(Game.mpPlayer.mbSecondDeck);
		Assert.Same(CGameManager.mHouseDeck2, Game.mlCurrentDeck);
		Assert.Contains("halfway", CSession.Do("show"));
	}

	// After a dump is taken the card stays listed; the wandering zombie (seed 6) must replace it.
	[Theory]
	[InlineData(3, false)]
	[InlineData(6, true)]
	public void WaitCostsTimeAndMayBringAWanderingZombie(int nSeed, bool bZombie)
	{
		CNewGame.Equip(nSeed, "Item_SubmachineGun_Name");
		Turn("Dump02");
		Act(2);
		Pick("Item_SubmachineGun_Name");
		int nTime = Game.GameTime;

		Act(2);

		Assert.Equal(nTime - 1, Game.GameTime);
		Assert.Equal(bZombie ? EGameState.GS_Responce : EGameState.GS_EndCard, Game.GameState);
		if (bZombie)
		{
			Assert.Equal("Zombie", Game.mpCurrentCombat.Type);
			Assert.Same(Game.mpCurrentCombat, Assert.Single(Game.mlCurrentCombat));
		}
	}

	// Seed 3: no zombie interrupts the MediKit (1d6:6).
	[Theory]
	[InlineData("Item_MediKit_Name")]
	[InlineData("Item_CATS_Name")]
	public void ClearItemHealsOrAttachesTheBeacon(string sItem)
	{
		CNewGame.Equip(3, "Item_SubmachineGun_Name", sItem);
		CNewGame.Top("Net01");
		Game.Wounds = 10;
		CSession.Do(CNewGame.Card, "wait 3");
		Act(1);

		Act(2);
		Pick(sItem);
		if (sItem == "Item_CATS_Name")
		{
			Pick("Item_SubmachineGun_Name");
		}

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Null(Carried(sItem));
		Assert.Equal(sItem == "Item_MediKit_Name", Game.Wounds > 10);
		Assert.Equal(sItem == "Item_CATS_Name", Carried("Item_SubmachineGun_Name").mbCats);
	}

	[Fact]
	public void ReloadSpendsAClipAndTime()
	{
		CNewGame.Equip(3, "Item_SubmachineGun_Name");
		WeaponInfo pGun = Carried("Item_SubmachineGun_Name");
		pGun.mnWeaponUses = 2;
		pGun.mnClips = 1;
		Turn("Net01");
		Act(1);
		int nTime = Game.GameTime;

		Act(2);
		Pick("Item_SubmachineGun_Name");

		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Equal(6, pGun.mnWeaponUses);
		Assert.Equal(0, pGun.mnClips);
		Assert.Equal(nTime - 1, Game.GameTime);
	}

	// Leave Building needs a spent lance. The jetpack's AutoExit leaves at once; otherwise the
	// countdown (here set to its last card) ends at End CNewGame.Card. Out, the wounds are restored, the
	// shop sells a machete and Finish re-enters with the discards shuffled back in.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LeavingTheBuildingRewardsThenTheShopReEnters(bool bAutoExit)
	{
		CNewGame.Equip(3, bAutoExit ? new[] { "Item_Jetpack_Name" } : new string[0]);
		Carried("Item_LaserLance_Name").mnWeaponUses = 0;
		Turn("Net01");
		Act(1);
		Game.Wounds = 5;
		Game.GameTime = 61;
		int nTime = Game.GameTime, nPoints = Game.EquipmentPoints;
		int nCards = Game.mlCurrentDeck.Count + Game.mlCurrentDiscard.Count;

		string sOut = Act(2);
		if (!bAutoExit)
		{
			Assert.Equal(EGameState.GS_PreAction, Game.GameState);
			Assert.InRange(Game.ExitRounds, 1, 11);
			Assert.Contains("more rooms to go", sOut + CSession.Do("show"));
			Game.ExitRounds = 0;
			Turn("Net01");
			nCards = Game.mlCurrentDeck.Count + Game.mlCurrentDiscard.Count;
			Act(1);
			nTime = Game.GameTime = 61;
			Act(1);
		}

		Assert.Equal(EGameState.GS_ExitBuilding, Game.GameState);
		// The time lost on the way out crosses nightfall: its music and message come with it.
		Assert.Equal("Music_Game_03", LastMusic);
		Assert.Contains("Night falls.", CSession.Do("show"));
		Assert.True(Game.Wounds > 5, "leaving restores wounds");
		Assert.True(Game.EquipmentPoints >= nPoints && Game.GameTime < nTime);
		Assert.Equal(3, Carried("Item_LaserLance_Name").mnWeaponUses);
		Assert.Empty(Game.mlCurrentDiscard);
		Assert.Equal(nCards, Game.mlCurrentDeck.Count);
		nPoints = Game.EquipmentPoints;

		Act(1);
		Pick("Item_Machete_Name", "Equipment");
		Act(2);

		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
		Assert.NotNull(Carried("Item_Machete_Name"));
		Assert.Equal(nPoints - 2, Game.EquipmentPoints);
	}

	// The shop's limit of 13 items counts the carried ones with the picks: with 12 carried, the
	// second pick is refused.
	[Fact]
	public void ShopTakesPicksOnlyUpToThirteenItemsCarried()
	{
		CNewGame.Equip(3, "Item_Jetpack_Name");
		while (Game.Equipment.Count < 12)
		{
			Game.Equipment.Add(new WeaponInfo(CStatsManager.GetEquipmentByName("Item_Flare_Name")));
		}
		Carried("Item_LaserLance_Name").mnWeaponUses = 0;
		Turn("Net01");
		Act(1, 2, 1);
		Game.EquipmentPoints = 20;
		Pick("Item_Machete_Name", "Equipment", false);
		Pick("Item_Chainsaw_Name", "Equipment");
		Act(2);

		Assert.NotNull(Carried("Item_Machete_Name"));
		Assert.Null(Carried("Item_Chainsaw_Name"));
		Assert.Equal(13, Game.Equipment.Count);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void ShopSellsASpareClipOrARefillForTwoPoints(int nButton)
	{
		CNewGame.Equip(3, "Item_Jetpack_Name", "Item_SubmachineGun_Name", "Item_Toolkit_Name");
		Carried("Item_LaserLance_Name").mnWeaponUses = 0;
		Carried("Item_Toolkit_Name").mnWeaponUses = 1;
		Turn("Net01");
		Act(1, 2);
		int nPoints = Game.EquipmentPoints;

		Act(nButton);
		Pick(nButton == 2 ? "Item_SubmachineGun_Name" : "Item_Toolkit_Name");

		Assert.Equal(EGameState.GS_EnterBuilding, Game.GameState);
		Assert.Equal(nPoints - 2, Game.EquipmentPoints);
		Assert.Equal(nButton == 2 ? 1 : 0, Carried("Item_SubmachineGun_Name").mnClips);
		Assert.Equal(nButton == 3 ? 3 : 1, Carried("Item_Toolkit_Name").mnWeaponUses);
	}

	// Seed 3 fails the pit at reflex 6; seed 6 loses the fight to the zombie, whose bite poisons.
	[Theory]
	[InlineData("Pit01", 3, "EndGame_Wounds")]
	[InlineData("Rad01", 3, "EndGame_Radiation")]
	[InlineData("Net01", 3, "EndGame_Time")]
	[InlineData("Zombie01", 6, "EndGame_Venom")]
	public void ConditionEndsTheGameWithItsType(string sCard, int nSeed, string sEnd)
	{
		CNewGame.Equip(nSeed);
		CNewGame.Top(sCard);
		switch (sEnd)
		{
			case "EndGame_Wounds": Game.Reflex = 6; Game.Wounds = 1; break;
			case "EndGame_Radiation": Game.Radiation = Game.Endurance - 1; break;
			case "EndGame_Time": Game.GameTime = 3; break;
			case "EndGame_Venom": Game.Endurance = 1; Game.HtH = 7; break;
		}

		string sOut = CSession.Do(CNewGame.Card, "wait 3");
		for (int i = 0; i < 4 && Game != null; i++)
		{
			sOut += Act(1);
		}

		Assert.Null(Game);
		Assert.Equal(sEnd, CGameManager.mExitType);
		Assert.Equal("EndGame", CUIManager.ActiveScreen);
		Assert.DoesNotMatch("Exiting From Catch (?!GameEndException)", sOut);
	}

	// Seed 3 fails the mines at reflex 6 for 6 wounds, capped at 2 by the armour; seed 6 gives 3
	// rads from the canister, capped at 1 by the suit. The radiation marker sits that far between
	// the locators.
	[Theory]
	[InlineData("Mines01", 3, "Item_CombatArmour_Name", 2, 0)]
	[InlineData("Rad01", 6, "Item_HazmatSuit_Name", 0, 1)]
	public void HudShowsConditionsWithArmourAndProtectionsApplied(string sCard, int nSeed, string sItem, int nWounds, int nRads)
	{
		CNewGame.Equip(nSeed, sItem);
		CNewGame.Top(sCard);
		Game.Reflex = 6;
		Transform pHud = CUIManager.GetOverlay("UIScreen").transform.FindChild("GUILayer");
		pHud.FindChild("Anchor - BottomRight/Locator02").position = new Vector3(230f, 0f, 0f);
		CSession.Do(CNewGame.Card, "wait 3");

		Act(1);
		if (Game.GameState == EGameState.GS_StartReflex)
		{
			Act(1);
		}

		Assert.Equal(Game.WoundsMax - nWounds, Game.Wounds);
		Assert.Equal(nRads, Game.Radiation);
		Assert.Equal(2, Carried(sItem).mnWeaponUses);
		string sShown = CSession.Do("show");
		Assert.Contains("Text_Wounds: " + Game.Wounds + "/" + Game.WoundsMax, sShown);
		Assert.Contains("Text_Radiation: " + nRads, sShown);
		Assert.Equal(230f * nRads / Game.Endurance, pHud.FindChild("Anchor - BottomLeft/Radiation").position.x, 3);
	}

	[Theory]
	[InlineData(91, "Music_Game_02")]
	[InlineData(61, "Music_Game_03")]
	[InlineData(31, "Music_Game_04")]
	public void ClockChangesTheMusicAndNightFallsFrom60(int nTime, string sMusic)
	{
		CNewGame.Equip(3);
		CNewGame.Top("Net01");
		Game.GameTime = nTime;

		string sOut = CSession.Do(CNewGame.Card, "wait 1", "show");

		Assert.Equal(sMusic, LastMusic);
		Assert.Equal(nTime == 61, sOut.Contains("Night falls."));
		UISprite pMoon = CUIManager.GetOverlay("UIScreen").transform.FindChild("GUILayer/Anchor - TopLeft/Clock/Clock_Panel/Moon").GetComponent<UISprite>();
		Assert.Equal(nTime <= 61, pMoon.alpha == 1f);
	}

	[Fact]
	public void EquipmentButtonShowsTheCarriedEquipmentAndBackReturns()
	{
		CNewGame.Equip(3, "Item_SubmachineGun_Name");

		string sShown = CSession.Do("click \"UIScreen/GUILayer/Anchor - TopRight/Button_Equipment\"", "show");
		Assert.Contains("screen: EquipmentSelection", sShown);
		Assert.Contains("mpTextTitle: Laser Lance", sShown);
		Assert.Contains("mpTextTitle: Submachine Gun", sShown);

		sShown = CSession.Do("click \"EquipmentSelection/EquipmentCards/Anchor - BottomLeft/Button_Cancel\"", "show", CNewGame.Card);
		Assert.Contains("screen: Game", sShown);
		Assert.NotEqual(EGameState.GS_PreAction, Game.GameState);
	}

	// Seed 3 passes the pit's reflex save with two dice (roll 8 against 10).
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DiceShowOnTheRollersAndFadeOnReset(bool bDice)
	{
		CNewGame.Equip(3);
		if (!bDice)
		{
			CSession.Do("click \"UIScreen/GUILayer/Anchor - TopLeft/Button_Pause\"", "click Pause/Button_Options",
				"click Options/mpDiceEnabledButton", "click Options/mpBack", "click Pause/Button_Back");
		}
		CNewGame.Top("Pit01");
		Game.Reflex = 10;
		CSession.Do(CNewGame.Card, "wait 3", CNewGame.Hud(1), "wait 3");
		int nFades = Engine.Roots().FindAll(o => o.name == "FX_Dice_Fade(Clone)").Count;
		CSession.Do(CNewGame.Hud(1));

		Assert.Equal(bDice, CGameManager.mbDiceEnabled);
		Assert.Equal(new[] { "Dice_Roller_1", "Dice_Roller_2" }, CGameManager.DiceRolled.ConvertAll(d => d.parent.name));
		Assert.True(CGameManager.DiceRolled.TrueForAll(d => d.animation.isPlaying == bDice));
		CSession.Do("wait 1");
		Assert.Equal(bDice ? EGameState.GS_AttackReflex : EGameState.GS_EndCard, Game.GameState);

		CSession.Do("wait 2");
		Assert.Equal(EGameState.GS_EndCard, Game.GameState);
		Assert.Empty(CGameManager.DiceRolled);
		Assert.Equal(nFades + 2, Engine.Roots().FindAll(o => o.name == "FX_Dice_Fade(Clone)").Count);
	}

	// The decoy sends the mutant into deck two, unturned: neither discarded nor killed (no death
	// radiation), and the next card is dealt.
	[Fact]
	public void DecoyShufflesTheCardIntoTheOtherDeck()
	{
		CNewGame.Equip(3, "Item_Decoy_Name");
		CNewGame.Top("Mutant01");
		int nDeck = Game.mlCurrentDeck.Count, nOther = CGameManager.mHouseDeck2.Count;

		Act(1);
		Pick("Item_Decoy_Name");

		Assert.Equal(EGameState.GS_PreAction, Game.GameState);
		Assert.Equal(nDeck - 1, Game.mlCurrentDeck.Count);
		Assert.Equal(nOther + 1, CGameManager.mHouseDeck2.Count);
		Assert.Empty(Game.mlCurrentDiscard);
		Assert.Equal(0, Game.Radiation);
	}

	// The jetpack on deck one's last card skips it and deck two's first card, which leaves deck two.
	[Fact]
	public void JetpackOnTheLastCardOfDeckOneSkipsTheFirstOfDeckTwo()
	{
		CNewGame.Equip(3, "Item_Jetpack_Name");
		Game.mlCurrentDeck.Clear();
		CNewGame.Top("Zombie01");
		int nOther = CGameManager.mHouseDeck2.Count;

		Act(1);
		Pick("Item_Jetpack_Name");
		Act(1);

		Assert.Same(CGameManager.mHouseDeck2, Game.mlCurrentDeck);
		Assert.Equal(nOther - 1, Game.mlCurrentDeck.Count);
		Assert.Equal(2, CGameManager.mHouseDeckDiscard1.Count);
	}
}
