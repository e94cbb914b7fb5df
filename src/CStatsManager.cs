/*
 * Loads card, equipment, achievement and stats data from XML, then builds two working lists: the
 * equipment pool and a house deck where each card template repeats by its NumberAppearing count.
 * Initialise must run before any property or lookup, since they all read the loaded data. The list
 * properties return fresh copies, so callers can change them without touching the stored lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public static class CStatsManager
{	
	private static CardData		mpCardData;
	private static EquipmentData	mpEquipmentData;
	private static AchievementData	mpAchievementData;
	private static StatsData	mpStatsData;
	
	private static List<StatsEquipmentBase> mlEquipment;
    private static List<StatsCardBase> mlCardList;
	
	/// <summary>
	/// Indexed by die roll minus one; filled in Initialise.
	/// </summary>
	public static int[] mMarksmanLookup;
	
	public static void Initialise()
	{
		mpCardData			= (CXMLManager.LoadXMLData<CardData>("cards", "XML/") as CardData);
		mpEquipmentData		= (CXMLManager.LoadXMLData<EquipmentData>("equipment", "XML/") as EquipmentData);
		mpAchievementData	= (CXMLManager.LoadXMLData<AchievementData>("achievements", "XML/") as AchievementData);
		mpStatsData			= (CXMLManager.LoadXMLData<StatsData>("Stats", "XML/") as StatsData);
		
		mlEquipment			= new List<StatsEquipmentBase>();
		foreach ( StatsEquipmentBase pObject in mpEquipmentData.Objects )
		{ 
			// The object named "Item_MediKit_Name" is left out of this pool, but GetAllEquipment
			// and GetEquipmentByName still include it.
			if(pObject.Name != "Item_MediKit_Name") 
				mlEquipment.Add(pObject); 
		}
		foreach ( StatsEquipmentBase pWeapon in mpEquipmentData.Weapons ){ mlEquipment.Add(pWeapon); }
		
        mlCardList = new List<StatsCardBase>();
        
        // The deck holds enemies, then others, then traps; Data is read here, so mpCardData must
        // already be loaded.
        DeckCreate(Data.Enemies);
        DeckCreate(Data.Others);
        DeckCreate(Data.Traps);
		
		//setup the marksman table
		mMarksmanLookup = new int[6];
		// Rolls 1..6 map to -2, -1, 0, 0, +1, +2.
		mMarksmanLookup[0] = -2;
		mMarksmanLookup[1] = -1;
		mMarksmanLookup[2] = 0;
		mMarksmanLookup[3] = 0;
		mMarksmanLookup[4] = 1;
		mMarksmanLookup[5] = 2;
	}
	
	public static CardData Data
	{
		get { return mpCardData; }
	}
	
	public static Achievement[] Achievements
	{
		get { return mpAchievementData.Achievements; }
	}

    public static StatsData Stats
    {
        get { return mpStatsData; }
    }

    public static List<StatsEquipmentBase> GetEquipment
	{
		get {
			List<StatsEquipmentBase> pEquipment = new List<StatsEquipmentBase>();
			pEquipment.AddRange(mlEquipment);
			
			return pEquipment;
		}
	}
	
	public static List<StatsEquipmentBase> GetAllEquipment
	{
		get {
			List<StatsEquipmentBase> pEquipment = new List<StatsEquipmentBase>();
			// Built again from the raw data on each access, so every call allocates a new list.
			pEquipment.AddRange(mpEquipmentData.Objects.ToArray());
			pEquipment.AddRange(mpEquipmentData.Weapons.ToArray());
			
			return pEquipment;
		}
	}

    public static List<StatsCardBase> AllHouseCards
    {
        get {
            List<StatsCardBase> otherCards = new List<StatsCardBase>();
            otherCards.AddRange(mlCardList);
            return otherCards;
        }
    }


	public static int GetMarksmanValueFromDice(int diceRoll)
	{
		// For example, a roll of 5 reads index 4 and gives +1; rolls outside 1..6 throw
		// IndexOutOfRangeException.
		return mMarksmanLookup[diceRoll - 1];
	}
    
   
	
	public static StatsEquipmentType GetEquipmentTypeFromCode(string code)
	{
		// List.Find returns the type's default value when no code matches.
		return mpEquipmentData.EquipmentTypes.Find(e => e.Code == code);
	}
	
	
	public static StatsEquipmentBase GetEquipmentByName(string name)
	{
		return GetAllEquipment.Find (e => e.Name == name);
	}

    public static void DeckCreate(StatsCardBase[] cardTemplates)
    {
        foreach(StatsCardBase statsC in cardTemplates)
        {
            // The same template instance is added several times, not copies. A NumberAppearing of
            // 3 adds three references, while 0 or less still adds one.
            if (statsC.NumberAppearing > 1)
            {
                for (int i = 0; i < statsC.NumberAppearing; i++)
                {
                    mlCardList.Add(statsC);
                }
            }
            else
                mlCardList.Add(statsC);
        }
    }
	
	public static Color GetColorFromText(string colorText)
	{
		// Expects "r,g,b" as floats in invariant culture, so "0.5,0.25,1" gives (0.5, 0.25, 1, 1).
		// Parts beyond the third are ignored, fewer than three throw, and alpha is always 1.
		string[] colors = colorText.Split(',');
		
		float r = float.Parse(colors[0], System.Globalization.CultureInfo.InvariantCulture);
		float g = float.Parse(colors[1], System.Globalization.CultureInfo.InvariantCulture);
		float b = float.Parse(colors[2], System.Globalization.CultureInfo.InvariantCulture);
		
		return new Color(r, g, b, 1);
	}
}
