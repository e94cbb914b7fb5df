using System.Collections.Generic;
using Xunit;

/// <summary>
/// Playing the cards, first half: turning a card, what can be done before it is turned, picking a
/// target among several enemies, and the fights: hand to hand, shooting, the lucky shot, melee
/// tools, hiding and escaping.
/// </summary>
public class CCombatTests
{
	private const string Card = "click \"UI Root (2D)/Card_House_Parent\"";

	/// <summary>
	/// Plays a new game to its first card, then deals the card with that UID face down in its place,
	/// hands the player the items named, and seeds the dice for what follows.
	/// </summary>
	private static CGame Deal(string sUID, int nSeed, params string[] aItems)
	{
		CNewGame.ToFirstCard();
		CGame pGame = CGameManager.mpGame;
		pGame.mbShowTutorial = false;
		foreach (string sItem in aItems)
		{
			pGame.Equipment.Add(new WeaponInfo(CStatsManager.GetEquipmentByName(sItem)));
		}
		pGame.mlCurrentDeck.Insert(0, CStatsManager.AllHouseCards.Find(c => c.Identifier == sUID));
		pGame.GameState = EGameState.GS_SetCard;
		UnityEngine.Random.seed = nSeed;
		return pGame;
	}

	/// <summary>The labels of the four HUD action buttons, as show prints them.</summary>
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

	[Fact]
	public void RevealTurnsTheCardCostsHalfAnHourAppliesItsEncounterAndOffersItsActions()
	{
		CGame pGame = Deal("Rats01", 1);
		int nTime = pGame.GameTime;

		string sShown = CSession.Do(Card, "wait 1", "show");

		Assert.Equal(EGameState.GS_Responce, pGame.GameState);
		Assert.Equal(nTime - 1, pGame.GameTime);
		Assert.Equal(-1, pGame.mnMarksCombat);
		Assert.Contains("Fight|", Buttons(sShown));
		Assert.DoesNotContain("Exiting From Catch", sShown);
	}
}
