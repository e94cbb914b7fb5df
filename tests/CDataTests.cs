/*
 * Boots the game and checks that its data tables, text, achievements, stats and sounds loaded.
 * Also checks that a new game deals the house cards across two decks, with the Darkness card
 * buried inside the second deck.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game's data and placeholders, as the boot loads them.
/// </summary>
public class CDataTests
{
	[Fact]
	public void BootLoadsEveryDataFileAndSound()
	{
		string sBoot = CSession.Boot();

		Assert.DoesNotContain("Load Failed", sBoot);
		Assert.NotEqual("", CLocalisationManager.GetText("Quit_WarningApp"));
		// The card table must hold at least 55 house cards.
		Assert.True(CStatsManager.AllHouseCards.Count >= 55);
		Assert.NotNull(CStatsManager.GetEquipmentByName("Item_LaserLance_Name"));
		Assert.True(CAchievementManager.GetAchievementNum() > 0);
		Assert.True(CStatsManager.Stats.TimeMultiplier > 0);
		Assert.True(CSoundManager.IsMusicPlaying("Music_Title"));
		foreach (string sSound in new[] { "SFX_Select", "SFX_Fail", "SFX_Card_Flip" })
		{
			Assert.True(CSoundManager.PlaySFX(sSound), sSound);
		}
	}

	[Fact]
	public void NewGameDealsBothDecksWithTheDarknessInsideTheSecond()
	{
		CSession.Boot();
		CGameManager.CreateGame();

		Assert.NotEmpty(CGameManager.mHouseDeck1);
		Assert.DoesNotContain(CGameManager.mHouseDeck1, c => c.Identifier == "Darkness01");
		// FindIndex returns -1 when the card is missing, so requiring nDarkness > 0 checks both
		// that the card is present and that it is not on top.
		int nDarkness = CGameManager.mHouseDeck2.FindIndex(c => c.Identifier == "Darkness01");
		Assert.True(nDarkness > 0, "the Darkness is in the second deck, not on top");
		// The two decks together hold as many cards as the table, so dealing neither drops cards
		// nor adds any to the count.
		Assert.Equal(CStatsManager.AllHouseCards.Count, CGameManager.mHouseDeck1.Count + CGameManager.mHouseDeck2.Count);
	}
}
