/*
 * Holds one player's character stats, running conditions, score and equipment state. CreatePlayer
 * picks a difficulty and fills mlStats with seven dice expressions in a fixed order. It then tags
 * each entry with the stat it feeds plus its label, sprite and highlight keys, and resets the run
 * counters. The copy constructor deep-copies the weapon and destroyed-equipment lists, so a
 * snapshot can change apart from its source. AddSkill records a chosen skill and raises the
 * matching value on CGameManager.mpGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStats
{
	public bool mbSecondDeck;
	public int mnHtH;
	public int mnMarksman;
	public int mnReflex;
	public int mnWoundsMax;
	public int mnEndurance;
	public int mnSkill;
	public ESkillType meSkill;
	public int mnWounds;
	public int mnRadiation;
	public int mnPoison;
	public int mnEquipmentPoints;
	public int mnScore;
	public int mnScoreHardmode;
	public string mCurrentCardID;
	public EGameDifficulty meDifficulty;
	public int mnExitRounds;
	public int mnBypassRounds;
	public bool mbRevealed;
	public bool mbNewEquipmentCards;

	/// <summary>
	/// One dictionary per rolled stat. An entry's position decides which stat it is, because
	/// CreatePlayer attaches metadata by index.
	/// </summary>
	public List<Dictionary<string, string>> mlStats;

	public int mnCurrentTime = 120;

	public List<WeaponInfo> mpEquipment = new List<WeaponInfo>();
	public List<string> mpDestroyedEquipment = new List<string>();

	public PlayerStats()
	{
		mnRadiation = 0;
		mnPoison = 0;
	}

	public PlayerStats(bool useNewequipment)
	{
		mnRadiation = 0;
		mnPoison = 0;
		mbNewEquipmentCards = useNewequipment;
	}

	/// <summary>
	/// mlStats and mnScoreHardmode are not carried over, so the copy starts with mlStats null and
	/// mnScoreHardmode 0.
	/// </summary>
	public PlayerStats(PlayerStats p)
	{
		mnCurrentTime = p.mnCurrentTime;
		mbSecondDeck = p.mbSecondDeck;
		mnHtH = p.mnHtH;
		mnMarksman = p.mnMarksman;
		mnReflex = p.mnReflex;
		mnWoundsMax = p.mnWoundsMax;
		mnEndurance = p.mnEndurance;
		mnSkill = p.mnSkill;
		meSkill = p.meSkill;
		mnWounds = p.mnWounds;
		mnRadiation = p.mnRadiation;
		mnPoison = p.mnPoison;
		mnEquipmentPoints = p.mnEquipmentPoints;
		mnScore = p.mnScore;
		mCurrentCardID = p.mCurrentCardID;
		meDifficulty = p.meDifficulty;

		// New lists holding new WeaponInfo entries keep changes to the copy's weapons and
		// destroyed-equipment names from reaching the source.
		mpEquipment = new List<WeaponInfo>();
		foreach (WeaponInfo weapon in p.mpEquipment)
		{
			mpEquipment.Add(new WeaponInfo(weapon));
		}

		mpDestroyedEquipment = new List<string>();
		mpDestroyedEquipment.AddRange(p.mpDestroyedEquipment);

		mnExitRounds = p.mnExitRounds;
		mnBypassRounds = p.mnBypassRounds;
		mbRevealed = p.mbRevealed;
		mbNewEquipmentCards = p.mbNewEquipmentCards;
	}

	/// <summary>
	/// Starts a stat entry that holds only its dice text, stored as given. mlStats must already
	/// have been created by the caller.
	/// </summary>
	private void AddDice(string dice)
	{
		Dictionary<string, string> stat = new Dictionary<string, string>();
		stat.Add("dice", dice);
		mlStats.Add(stat);
	}

	private void CreatePlayerEasy()
	{
		Debug.Log("Easy player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Easy;

		AddDice("1d6+18");
		AddDice("1d6+12");
		AddDice("3x1d6+6");
		AddDice("3x1d6");
		AddDice("3x1d6+5");
		AddDice("1d6");
		AddDice("3x1d6+2");

		// Only easy difficulty sets mbRevealed; medium and classic leave it false.
		mbRevealed = true;
	}

	private void CreatePlayerMedium()
	{
		Debug.Log("Medium player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Medium;

		AddDice("3d6+6");
		AddDice("2d6+6");
		AddDice("2x1d6+6");
		AddDice("2x1d6");
		AddDice("2x1d6+5");
		AddDice("1d6");
		AddDice("2x1d6+2");

		mbRevealed = false;
	}

	private void CreatePlayerClassic()
	{
		Debug.Log("Classic player created");
		mlStats = new List<Dictionary<string, string>>();
		meDifficulty = EGameDifficulty.GD_Classic;

		AddDice("4d6");
		AddDice("2d6+6");
		AddDice("1d6+6");
		AddDice("1d6");
		AddDice("1d6+5");
		AddDice("1d6");
		AddDice("1d6+2");

		mbRevealed = false;
	}

	/// <summary>
	/// Expects easy, medium or classic. Each of those builds a fresh mlStats, which keeps the Add
	/// calls below from meeting keys already present, since Dictionary.Add throws on a duplicate
	/// key.
	/// </summary>
	public void CreatePlayer(EGameDifficulty gameDifficulty)
	{
		if (gameDifficulty == EGameDifficulty.GD_Easy)
		{
			CreatePlayerEasy();
		}
		else if (gameDifficulty == EGameDifficulty.GD_Medium)
		{
			CreatePlayerMedium();
		}
		else if (gameDifficulty == EGameDifficulty.GD_Classic)
		{
			CreatePlayerClassic();
		}

		// Indices 0 to 6 must match the dice order in the three creation methods: endurance,
		// wounds, hand-to-hand, marksman, reflex, skill, equipment. The entries do not share one
		// key set: only Endurance has glow2, and Equipment has no glow.
		Dictionary<string, string> stat = mlStats[0];
		stat.Add("var", "Endurance");
		stat.Add("text", "CharCreation_Endurance");
		stat.Add("glow", "Anchor - BottomRight/Endurance");
		stat.Add("glow2", "Anchor - Bottom/Endurance");
		stat.Add("sprite", "Icon_Endurance");
		stat.Add("title", "Endurance");

		stat = mlStats[1];
		stat.Add("var", "InitialWoundsMax");
		stat.Add("text", "CharCreation_Wounds");
		stat.Add("glow", "Anchor - Top/Wounds");
		stat.Add("sprite", "Icon_Wounds");
		stat.Add("title", "Wounds");

		stat = mlStats[2];
		stat.Add("var", "HtH");
		stat.Add("text", "CharCreation_HandToHand");
		stat.Add("glow", "Anchor - Top/HtH");
		stat.Add("sprite", "Icon_HtH");
		stat.Add("title", "Hand-to-Hand");

		stat = mlStats[3];
		stat.Add("var", "InitialMarksman");
		stat.Add("text", "CharCreation_Marksmanship");
		stat.Add("glow", "Anchor - Top/Marksman");
		stat.Add("sprite", "Icon_Marksman");
		stat.Add("title", "Marksmanship");

		stat = mlStats[4];
		stat.Add("var", "Reflex");
		stat.Add("text", "CharCreation_Reflexes");
		stat.Add("glow", "Anchor - Top/Reflex");
		stat.Add("sprite", "Icon_Reflex");
		stat.Add("title", "Reflexes");

		stat = mlStats[5];
		stat.Add("var", "InitialSkill");
		stat.Add("text", "CharCreation_Skill");
		stat.Add("glow", "Anchor - TopLeft/Skill");
		stat.Add("sprite", "Icon_Skill_Roll");
		stat.Add("title", "Skill");

		stat = mlStats[6];
		stat.Add("var", "EquipmentPoints");
		stat.Add("text", "CharCreation_EquipmentPoints");
		stat.Add("sprite", "Icon_Equipment_Roll");
		stat.Add("title", "Equipment");

		// Start-of-run values: no current card, first deck, mnExitRounds at -1, no bypass rounds
		// and both scores at zero.
		mCurrentCardID = string.Empty;
		mbSecondDeck = false;
		mnExitRounds = -1;
		mnBypassRounds = 0;
		mnScore = 0;
		mnScoreHardmode = 0;
	}

	/// <summary>
	/// Only the most recent skill is kept in meSkill. Melee, reflexes and marksman each add one to
	/// the game object's value rather than to this object's fields. Endurance rolls a die into
	/// mnEndurance and copies the total over. Other skill types are only recorded.
	/// </summary>
	public void AddSkill(ESkillType eSkill)
	{
		meSkill = eSkill;
		switch (meSkill)
		{
			case ESkillType.ST_Melee:
				CGameManager.mpGame.HtH++;
				break;
			case ESkillType.ST_Reflexes:
				CGameManager.mpGame.Reflex++;
				break;
			case ESkillType.ST_Marksman:
				CGameManager.mpGame.Marksman++;
				break;
			case ESkillType.ST_Endurance:
				mnEndurance += CGameManager.DiceRoll(1, 1, 6, 0, false);
				CGameManager.mpGame.Endurance = mnEndurance;
				break;
		}
	}
}
