using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////////////////////////////
/////Stats

/// <summary>
/// Class Object: StatsCardBase - base object for all card types
/// </summary>
public class StatsCardBase
{
	/// <summary>
	/// Name of the card
	/// </summary>
	[XmlElement("Name")]
	public string Name {get;set;}
	/// <summary>
	/// Type of the card
	/// </summary>
	[XmlElement("Type")]
	public string Type {get;set;}
	/// <summary>
	/// Unique Identifier for the card
	/// </summary>
	[XmlElement("UID")]
	public string Identifier {get;set; }
	/// <summary>
	/// Class of the card
	/// </summary>
	[XmlElement("Class")]
	public string Class {get;set; }
	/// <summary>
	/// Prefab of the card
	/// </summary>
	[XmlElement("Prefab")]
	public string Prefab {get;set;}
	/// <summary>
	/// If the card will auto destroy after being seen
	/// </summary>
	[XmlElement("Destroy")]
	public bool Destroy {get;set;}
	/// <summary>
	/// Card Back asset
	/// </summary>
	[XmlElement("CardBack")]
	public string CardBack {get;set;}
	/// <summary>
	/// Flavour text
	/// </summary>
	[XmlElement("Text")]
	public string CardText { get; set; }
	/// <summary>
	/// The Effect type 
	/// </summary>
	[XmlElement("FX")]
	public string CardFX { get; set; }
	/// <summary>
	/// The enemy rating of the card defaults to 0, which is used for trap cards
	/// </summary>
	[XmlElement("Rating")]
	public int Rating { get; set; }
	/// <summary>
	/// The number of enemies spawned when drawn
	/// </summary>
	[XmlElement("NumberAppearing")]
	public int NumberAppearing { get; set; }
	/// <summary>
	/// If this card will trigger escape
	/// </summary>
	[XmlElement("Escape")]
	public bool Escape {get;set;}

	/// <summary>
	/// The sounds loaded from the XML from the sound effect name, this name will be used to play the sound sample
	/// </summary>
	[XmlElement("Sounds")]
	public string Sound { get; set; }
}


/// <summary>
/// Class Object: StatsEnemy - for enemy stats
/// </summary>
[XmlRoot("Enemy")]
public class StatsEnemy : StatsCardBase // enemy type card stats
{
	/// <summary>
	/// The minimum number of wounds taken
	/// </summary>
	[XmlElement("MinimumWoundsCaused")]
	public int MinimumWoundsCaused {get;set;} 
	/// <summary>
	/// The maximum number of wounds taken
	/// </summary>
	[XmlElement("MaximumWoundsCaused")]
	public int MaximumWoundsCaused {get;set;}
	/// <summary>
	/// The amount of stress taken by failing str check
	/// </summary>
	[XmlElement("CombatValue")]
	public int CombatScore {get;set;}
	/// <summary>
	/// The amount of stress taken by failing dex check
	/// </summary>
	[XmlElement("BypassValue")]
	public int BypassScore {get;set;}
	/// <summary>
	/// If this enemy shouldn't count for immunity checks
	/// </summary>
	[XmlElement("HideImmunity")]
	public bool HideImmunity {get;set;}
	/// <summary>
	/// A list of the effects once someoen has successfully bypassed the enemy
	/// </summary>
	[XmlArray("EncounterEffects")]
	[XmlArrayItem("CombatEffect")]
	public List <CombatEffect> EncounterEffects {get;set; }
	/// <summary>
	/// A list of effects following a successful attack but no kill
	/// </summary>
	[XmlArray("HitEffects")]
	[XmlArrayItem("CombatEffect")]
	public List <CombatEffect> HitEffects {get;set; }
	/// <summary>
	/// List of effects following a succesful combat but enemy gets to attack back
	/// </summary>
	[XmlArray("MeleeEffects")]
	[XmlArrayItem("CombatEffect")]
	public List <CombatEffect> MeleeEffects {get;set; }
	/// <summary>
	/// List of effects when the card is killed in combat
	/// </summary>
	[XmlArray("DeathEffects")]
	[XmlArrayItem("CombatEffect")]
	public List <CombatEffect> DeathEffects {get;set; }
}

/// <summary>
/// Class Object: StatsOther - for other types
/// </summary>
[XmlRoot("Other")]
public class StatsOther : StatsCardBase // other type cards
{
}


/// <summary>
/// Class Object: StatsTrap - for trap types
/// </summary>
[XmlRoot("Trap")]
public class StatsTrap : StatsCardBase // trap type cards
{
	/// <summary>
	/// The attribute rolled against to bypass the card
	/// </summary>
	[XmlElement("Save")]
	public string TrapSave { get; set; }
	/// <summary>
	/// A modifier used when checking for bypass
	/// </summary>
	[XmlElement("SaveMod")]
	public string TrapSaveMod {get;set;}
	/// <summary>
	/// List of effects when trap card is drawn
	/// </summary>
	[XmlArray("TrapEffects")]
	[XmlArrayItem("CombatEffect")]
	public List <CombatEffect> TrapEffects {get;set; }
}


/// <summary>
/// Class Object: CombatEffect
/// </summary>
[XmlRoot("CombatEffect")]
public class CombatEffect
{
	/// <summary>
	/// The attribute affected
	/// </summary>
	[XmlElement("ImpactEffect")]
	public string TType {get;set;}
	/// <summary>
	/// The amount by which its affected
	/// </summary>
	[XmlElement("ImpactValue")]
 	public string TValue {get;set;}
	/// <summary>
	/// The chance of the card effect happening
	/// </summary>
	[XmlElement("ImpactChance")]
	public string TChance {get;set;}
	/// <summary>
	/// A checked to see if the effect is selected by the player
	/// </summary>
	[XmlElement("ImpactSelect")]
	 public string TSelection {get;set;}
}
/// <summary>
/// Class Object: CardData
/// is the main container for the XML card document
/// </summary>
[XmlRoot("CardData")]
public class CardData
{
	/// <summary>
	/// The enemy cards
	/// </summary>
	[XmlArray("Enemies")]
	[XmlArrayItem("Enemy")]
	public StatsEnemy[] Enemies {get;set;}
	/// <summary>
	/// The other cards
	/// </summary>
	[XmlArray("Others")]
	[XmlArrayItem("Other")]
	public StatsOther[] Others {get;set;}
	/// <summary>
	/// The trap cards
	/// </summary>
	[XmlArray("Traps")]
	[XmlArrayItem("Trap")]
	public StatsTrap[] Traps {get;set;}
	/// <summary>
	/// The enemies that wander in outside the decks
	/// </summary>
	[XmlArray("WanderingZombies")]
	[XmlArrayItem("Enemy")]
	public List<StatsEnemy> WanderingZombies {get;set;}
}

/// <summary>
/// Class Object: StatsData
/// holds the score multipliers
/// </summary>
[XmlRoot("StatsData")]
public class StatsData
{
	/// <summary>
	/// Score per unit of time left
	/// </summary>
	[XmlElement("TimeMultiplier")]
	public int TimeMultiplier {get;set;}
	/// <summary>
	/// Score per wound
	/// </summary>
	[XmlElement("WoundMultiplier")]
	public int WoundMultiplier {get;set;}
	/// <summary>
	/// Score per venom point
	/// </summary>
	[XmlElement("VenomMultiplier")]
	public int VenomMultiplier {get;set;}
	/// <summary>
	/// Score for an avoided trap
	/// </summary>
	[XmlElement("TrapScore")]
	public int TrapScore {get;set;}
}

////////////////////////////////////////////////////////////////////////////////////////
/////Equipment

/// <summary>
/// Class Object: EquipmentData
/// is the main container for the XML archetype document
/// </summary>
[XmlRoot("EquipmentData")]
public class EquipmentData
{
	/// <summary>
	/// The list of object cards
	/// </summary>
	[XmlArray("Objects")]
	[XmlArrayItem("Object")]
	public List<StatsObject> Objects {get;set; }

	/// <summary>
	/// The list of weapon cards
	/// </summary>
	[XmlArray("Weapons")]
	[XmlArrayItem("Weapon")]
	public List<StatsWeapon> Weapons {get;set; }
	/// <summary>
	/// The list of equipment types
	/// </summary>
	[XmlArray("Types")]
	[XmlArrayItem("Type")]
	public List<StatsEquipmentType> EquipmentTypes {get;set; }
}

/// <summary>
/// Class Object: StatsEquipmentBase -base class of Equipment type
/// </summary>
public class StatsEquipmentBase
{
	/// <summary>
	/// The class type odf the card for the card look
	/// </summary>
	[XmlElement("Class")]
	public string Class {get;set;}
	/// <summary>
	/// The type letter equivilant of the card for stock length checks
	/// </summary>
	[XmlElement("Code")]
	public string Code {get;set; }
	/// <summary>
	/// The prefab of the card
	/// </summary>
	[XmlElement("PrefabType")]
	public string Prefab {get;set; }
	/// <summary>
	/// If the card starts in the deck 
	/// </summary>
	[XmlElement("ExtraEquipment")]
	public bool New {get;set;}
	/// <summary>
	/// The name of the card
	/// </summary>
	[XmlElement("Name")]
	public string Name {get;set; }
	/// <summary>
	/// The flavour text of the card
	/// </summary>
	[XmlElement("Text")]
	public string Text{get;set;}
	/// <summary>
	/// Effect type tag for values
	/// </summary>
	[XmlElement("FX")]
	public string EquipmentFX {get;set;}
    /// <summary>
    /// Effect type tag for values
    /// </summary>
    [XmlElement("DetectionFX")]
    public string DetectionFX { get; set; }
	/// <summary>
	/// Path to the image file
	/// </summary>
	[XmlElement("ImagePath")]
	public string Image {get;set;}
	/// <summary>
	/// How many stress tokens can be assigned
	/// </summary>
	[XmlElement("MaxUses")]
	public int Uses {get;set;}
	/// <summary>
	/// If the card can be discarded
	/// </summary>
	[XmlElement("Discard")]
	public bool Discard {get;set;}
	/// <summary>
	/// If the card disappears after use
	/// </summary>
	[XmlElement("Destroy")]
	public bool Destroy {get;set;}
	/// <summary>
	/// If the card can be used for a power
	/// </summary>
	[XmlElement("ElectricalPowered")]
	public bool Electrical {get;set;}
	/// <summary>
	/// If the card can be used in CATS
	/// </summary>
	[XmlElement("UsesCATS")]
	public bool CATS {get;set;}
	/// <summary>
	/// the list of equipment types that need to be shed
	/// </summary>
	[XmlArray("Types")]
	[XmlArrayItem("Type")]
	public List<string> CardTypes {get;set;}
	/// <summary>
	/// a list of effects that can occure as a result of using the card
	/// </summary>
	[XmlArray("Effects")]
	[XmlArrayItem("Effect")]
	public List <CardEffect> CardEffects {get;set;}
	/// <summary>
	/// The sounds loaded from the XML from the sound effect name, this name will be used to play the sound sample
	/// </summary>
	[XmlElement("Sounds")]
	public string Sound { get; set; }
}


/// <summary>
/// Class Object: EquipmentObject Glove, Tool, Headgear, Clothing
/// </summary>
[XmlRoot("Object")]
public class StatsObject : StatsEquipmentBase
{
}


/// <summary>
/// Class Object: StatsWeapon
/// </summary>
[XmlRoot("Weapon")]
public class StatsWeapon : StatsEquipmentBase
{
	/// <summary>
	/// If the weapon can be used in auto mode
	/// </summary>
	[XmlElement("LuckyShot")]
	public bool LuckyShot {get;set;}
	/// <summary>
	/// The zombie avoidance value of the weapon
	/// </summary>
	[XmlElement("HitZombie")]
	public int HitZombie {get;set;}
	/// <summary>
	/// The chaos agent avoidance value of the weapon
	/// </summary>
	[XmlElement("HitChaosAgent")]
	public int HitChaosAgent {get;set;}
	/// <summary>
	/// The door resistance value of the weapon
	/// </summary>
	[XmlElement("HitDoor")]
	public int HitDoor {get;set;}
	/// <summary>
	/// The rat avoidance value of the weapon
	/// </summary>
	[XmlElement("HitRatPack")]
	public int HitRat {get;set;}
	/// <summary>
	/// The mutant avoidance value of the weapon
	/// </summary>
	[XmlElement("HitMutant")]
	public int HitMutant {get;set;}
	/// <summary>
	/// The meat machine avoidance value of the weapon
	/// </summary>
	[XmlElement("HitMeatMachine")]
	public int HitMeatMachine {get;set;}
	/// <summary>
	/// The dark avoidance value of the weapon
	/// </summary>
	[XmlElement("HitDarkness")]
	public int HitDarkness { get; set;}
	/// <summary>
	/// The slime avoidance value of the weapon
	/// </summary>
	[XmlElement("HitSlime")]
	public int HitSlime { get; set;}
	
	
}


/// <summary>
/// Class Object: CardEffect - effects that occur after successful use of an equipment type
/// </summary>
[XmlRoot("Effect")] // card triggered effects to be passed to the trigger handler
public class CardEffect
{
	/// <summary>
	/// The attribute affected
	/// </summary>
	[XmlElement("ImpactStat")]
	public string IStat { get; set; }
	/// <summary>
	/// The effect that will occur
	/// </summary>
	[XmlElement("ImpactEffect")]
	public string IType { get; set; }
	/// <summary>
	/// The staff ability that triggers the effect
	/// </summary>
 	[XmlElement("ImpactAbility")]
    public string IAbility { get; set; }
	/// <summary>
	/// The time taken to complete
	/// </summary>
 	[XmlElement("ImpactTime")]
    public string ITime { get; set; }
	/// <summary>
	/// How it affects the rift
	/// </summary>
 	[XmlElement("ImpactFlux")]
    public string IFlux { get; set; }
	/// <summary>
	/// The text guide if the card needs it
	/// </summary>
 	[XmlElement("ImpactValue")]
    public string IValue { get; set; }
	/// <summary>
	/// The chance that the effect will trigger
	/// </summary>
	[XmlElement("ImpactChance")]
    public string IChance { get; set; }
	/// <summary>
	/// The list of enemies effected.
	/// </summary>
	[XmlArray("ImpactEnemies")]
	[XmlArrayItem("ImpactEnemy")]
    public List<String> IEnemies { get; set; }
	/// <summary>
	/// the list of backtrack effects
	/// </summary>
	[XmlArray("ImpactBacks")]
	[XmlArrayItem("ImpactBack")]
    public List <ImpactTime> IBacks { get; set; }
	/// <summary>
	/// The list of effects to do with traps
	/// </summary>
	[XmlArray("ImpactTraps")]
	[XmlArrayItem("ImpactTrap")]
    public List <ImpactTime> ITraps { get; set; }
}

/// <summary>
/// Class Object: ImpactTime
/// </summary>
[XmlRoot("ImpactTrap")]
public class ImpactTime
{
	/// <summary>
	/// The type of impact
	/// </summary>
	[XmlAttribute("type")]
	public string Type {get; set;}
	/// <summary>
	/// The time effected by this card
	/// </summary>
	[XmlElement("ImpactTrapTime")]
	public int TimeTaken {get;set;}
}
	

/// <summary>
/// Class Object: StatsEquipmentType - type of equipment and possible threat
/// </summary>
[XmlRoot("Type")]
public class StatsEquipmentType
{
	/// <summary>
	/// type letter equivilant - for stock length checks
	/// </summary>
	[XmlAttribute("letter")]
	public string Code {get;set; }
	/// <summary>
	/// The name of the type
	/// </summary>
	[XmlElement("Name")]
	public string Name {get;set; }
	/// <summary>
	/// How many equipment points needed when selecting this type of card
	/// </summary>
	[XmlElement("Points")]
	public int Cost {get;set; }
	/// <summary>
	/// The colour of the hex, as a string of unknown type
	/// </summary>
	[XmlElement("Colour")]
	public string TypeColour {get;set; }
}

///////////////////////////////////////////////////////////////////////////////////////////
/////Achievements

/// <summary>
/// Class Object: AchievementData - XMLachievement container
/// </summary>
[XmlRoot("AchievementData")]
public class AchievementData
{
	/// <summary>
	/// The array of achievements
	/// </summary>
	[XmlArray("Achievements")]
	[XmlArrayItem("Achievement")]
	public Achievement[] Achievements {get;set;}
}
/// <summary>
/// Class Object: Achievement
/// </summary>
[XmlRoot("Achievement")]
public class Achievement
{
	/// <summary>
	/// The name of the achievement for display
	/// </summary>
	[XmlElement("Name")]
	public string Name {get;set;}
	/// <summary>
	/// The description of the achievement for display
	/// </summary>
	[XmlElement("Description")]
	public string Description {get;set;}
	/// <summary>
	/// The image of the achievement for display if incomplete
	/// </summary>
	[XmlElement("Image")]
	public string Image {get;set;}
	 /// <summary>
	 /// The image of the achievement for display if complete
	 /// </summary>
	[XmlElement("ImageComplete")]
	public string ImageComplete {get;set;}
	/// <summary>
	/// The array of requirements for the achievement
	/// </summary>
	[XmlArray("Requirements")]
	[XmlArrayItem("Requirement")]
	public Requirement[] Requirements {get;set;}
}

/// <summary>
/// Class Object: Requirement
/// </summary>
[XmlRoot("Requirement")]
public class Requirement
{
	/// <summary>
	/// The name of the requirement
	/// </summary>
	[XmlElement("Tag")]
	public string Tag {get;set;}
	/// <summary>
	/// the required number of score
	/// </summary>
	[XmlElement("Value")]
	public int Value {get;set;}
}

///////////////////////////////////////////////////////////////////////////////
////Localisation Containers

/// <summary>
/// Class Object: AllText
/// is the XML container for all text locations
/// </summary>
[XmlRoot("Data")]
public class AllText
{
	/// <summary>
	/// An array of language containers
	/// </summary>
	[XmlArray("Languages")]
	[XmlArrayItem("Language")]
	public Language[] languages {get;set;}
}

/// <summary>
/// Class Object: AllTexts
/// is the language file container, holds only the
/// text in the appropriate language
/// </summary>
[XmlRoot("Data")]
public class AllTexts
{
	/// <summary>
	/// An array of string arrays only - only used in the new game scene
	/// </summary>
	[XmlArray("Languages")]
	[XmlArrayItem("Language")]
	public LanguageText[] languages {get;set;}
} 

/// <summary>
/// Class Object: Language
/// </summary>
[XmlRoot("Languages")]
public class Language
{
	/// <summary>
	/// the language this container is for
	/// </summary>
	[XmlAttribute("languageName")]
	public string languageName {get;set;}
	/// <summary>
	/// the array of tags to give each bit of text
	/// </summary>
	[XmlArray("Tags")]
	[XmlArrayItem("Tag")]
	public Tag[] tags {get;set;}
}

/// <summary>
/// Class Object: LanguageText
/// </summary>
[XmlRoot("Languages")]
public class LanguageText
{
	/// <summary>
	/// An array of strings from the XML - text for display
	/// </summary>
	[XmlArray("Tags")]
	[XmlArrayItem("Tag")]
	public string[] text {get;set;}
}

/// <summary>
/// Class Object: Tag
/// </summary>
public class Tag
{
	/// <summary>
	/// Tag Name attribute
	/// </summary>
	[XmlAttribute("name")]
	public string tagName {get;set;}
} 
								
/// <summary>
/// Class Object: CXMLManager
/// reads the XML data files from the resources
/// </summary>
public static class CXMLManager
{
	/// <summary>
	/// Loads the localised text file
	/// </summary>
	/// <returns>The localisation text.</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="filepath">Filepath.</param>
	public static Language[] LoadLocalisationText(string filename, string filepath="")
	{
		// Resources.Load takes a path relative to a Resources folder, without the file extension,
		// so filepath must end in a separator when it is non-empty. For example, "Data/" plus
		// "Text" loads Resources/Data/Text. If no TextAsset is found, the cast gives null and the
		// next use of xmlAsset.bytes throws a NullReferenceException.
		TextAsset xmlAsset = Resources.Load(filepath+filename) as TextAsset;
		// This instance is always replaced by the deserialized result a few lines below, so it
		// never reaches the caller.
		AllText allData = new AllText();
		
		// The XML is read from the asset's bytes in memory rather than from a file path. This
		// works the same on device builds, where bundled resources are not loose files.
		MemoryStream read = new MemoryStream(xmlAsset.bytes);
		// The serializer is built for AllText, whose root element is "Data". A file whose root
		// element has any other name fails to deserialize with an InvalidOperationException.
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(AllText));
		XmlReader reader = XmlReader.Create(read);
		allData = (AllText)xmlSerializer.Deserialize(reader);
		// Only the stream is closed. If Deserialize throws, this line is skipped and the stream is
		// left open until it is collected.
		read.Close();

		// This can be null if the file has no Languages element. Callers should check before
		// indexing.
		return allData.languages;
	}
	/// <summary>
	/// Loads the localised string array file
	/// </summary>
	/// <returns>The localisation language text.</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="filepath">Filepath.</param>
	public static LanguageText[] LoadLocalisationLanguageText(string filename, string filepath="")
	{
		// This has the same path and missing-asset rules as LoadLocalisationText: filepath must
		// end in a separator when non-empty, and a missing asset fails on the bytes access.
		TextAsset xmlAsset = Resources.Load(filepath+filename) as TextAsset;
		AllTexts allData = new AllTexts();
		
		MemoryStream read = new MemoryStream(xmlAsset.bytes);
		// AllTexts also maps to the root element "Data", but each Tag element is read as plain
		// text content rather than as a name attribute. The same file shape can therefore be read
		// by either loader, giving tag names or display strings.
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(AllTexts));
		XmlReader reader = XmlReader.Create(read);
		allData = (AllTexts)xmlSerializer.Deserialize(reader);
		// As above, a deserialize failure skips this Close call.
		read.Close();
		
		// The strings come back in the same order as the Tag elements in each Language. Callers
		// that index into this array depend on that file order.
		return allData.languages;
	}
		
	/// <summary>
	/// Loads the xML data.
	/// </summary>
	/// <returns>The xML data.</returns>
	/// <param name="filename">Filename.</param>
	/// <param name="filepath">Filepath.</param>
	/// <typeparam name="TType">The 1st type parameter.</typeparam>
	public static object LoadXMLData<TType>(string filename, string filepath="") 
	{
		// This method is generic over the root type, so TType must carry an XmlRoot that matches
		// the file's root element. Examples are EquipmentData and AllText.
		TextAsset xmlAsset = Resources.Load(filepath+filename) as TextAsset;
		// The using block disposes the stream even when Deserialize throws or the method returns
		// from inside the block.
		using (MemoryStream read = new MemoryStream(xmlAsset.bytes))
		{
			XmlReader reader = XmlReader.Create(read);
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TType));
			// The result is cast to TType and then boxed to object on return, so callers must cast
			// it back to the same type.
			return (TType)xmlSerializer.Deserialize(reader);
		}
	}
}
