/*
 * Fills an equipment card's face from a WeaponInfo and handles its flip animation. SetCardData
 * reads the equipment type and stats, chooses the horizontal or vertical layout, loads the card
 * art through a per-instance texture cache, writes hit values adjusted by the game's current
 * marksmanship modifier, picks the status icons and tints the frame with the type colour. FlipCard
 * plays the front-to-back turn and records that it did, so Reset can pose the card back at the
 * start of that clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentCard : SelectionCard
{
	public WeaponInfo mpStatsCard = null;
	public StatsEquipmentType mpType = null;

	public bool bScaled = false;
	public GameObject mpGlow = null;

	public GameObject mpCostParent = null;
	public UILabel mpCostFront = null;
	public UILabel mpCostBack = null;

	public UILabel mpTypeLetter = null;
	public UILabel mpTypeText = null;
	public UILabel mpTypeCost = null;

	public UISprite[] mpTintSprites = null;

	public UISprite mpSpriteElectric = null;
	public UISprite mpSpriteUses = null;
	public UISprite mpSpriteCats = null;

	public UILabel mpTextScramble = null;
	public UILabel mpTextUses = null;
	public UILabel mpTextTitle = null;

	/// <summary>
	/// Set by SetCardData to either the horizontal or the vertical set of fields below, so the
	/// later steps work on whichever layout is active.
	/// </summary>
	GameObject mpTextRoot = null;
	GameObject mpStatsRoot = null;
	UITexture mpCardSprite = null;
	UILabel mpTextDescripion = null;

	//Modifier Bits
	UILabel mpZombieText = null;
	UILabel mpChaosAgentText = null;
	UILabel mpDoorText = null;
	UILabel mpMeatMachineText = null;
    UILabel mpMutantText = null;
	UILabel mpRatsText = null;
	/// <summary>
	/// Colours for hit values changed by the modifier; these three are static, so every card shares
	/// them, and mModifierColor is reassigned in SetCardData before each use.
	/// </summary>
	static Color mRed = new Color( 0.8666667f, 0.08627451f, 0.08627451f );
	static Color mGreen = new Color( 0.08627451f, 0.8666667f, 0.2117647f );
	static Color mModifierColor = Color.white;

	public GameObject mpVerticalRoot = null;
	public GameObject mpVerticalTextRoot = null;
	public GameObject mpVerticalStatsRoot = null;
	public UITexture mpVerticalSprite = null;
	public UILabel mpVerticalDescripion = null;

	public GameObject mpHorizontalRoot = null;
	public GameObject mpHorizontalTextRoot = null;
	public GameObject mpHorizontalStatsRoot = null;
	public UITexture mpHorizontalSprite = null;
	public UILabel mpHorizontalDescripion = null;

	Color mTypeColor;

	/// <summary>
	/// Set by FlipCard and cleared by Initialse or Reset; Reset only rewinds the flip animation
	/// while it is true.
	/// </summary>
	bool mbHasBeenflipped = false;

	IDictionary<string, Texture> textureCache = new Dictionary<string, Texture>();

	public void Initialse()
	{
		mbHasBeenflipped = false;
	}

	/// <summary>
	/// Loads each resource path once per card instance and returns the cached entry afterwards; a
	/// failed load stores null, so that name keeps returning null without another load.
	/// </summary>
	Texture GetTexture(string name)
	{
		if(textureCache.ContainsKey(name))
		{
			return textureCache[name];
		}

		textureCache[name] = Resources.Load(name) as Texture;

		return textureCache[name];
	}

	public void SetCardData( WeaponInfo cardObject, bool showCost = false )
	{
		mpStatsCard = cardObject;
		mpType = CStatsManager.GetEquipmentTypeFromCode( mpStatsCard.mpEquipment.Code ) as StatsEquipmentType;

		mpCostParent.SetActive( showCost );

		if (showCost)
		{
			int nCost = (CStatsManager.GetEquipmentTypeFromCode( mpStatsCard.mpEquipment.Code ) as StatsEquipmentType).Cost;
			mpCostFront.text = CLocalisationManager.GetText( "EquipmentSelect_Cost" ).Replace( "%itemCost", nCost.ToString() );

			mpCostBack.text = mpCostFront.text;
		}

		mpTypeLetter.text	= mpType.Code;
		mpTypeText.text		= mpType.Name;
		mpTypeCost.text		= mpType.Cost.ToString();

		mpTextTitle.text = CLocalisationManager.GetText( mpStatsCard.mpEquipment.Name );

		// Any Prefab value other than "V" selects the horizontal layout, and only one of the two
		// layout roots stays active.
		if (mpStatsCard.mpEquipment.Prefab != "V" )
		{
			mpTextRoot			= mpHorizontalTextRoot;
			mpStatsRoot			= mpHorizontalStatsRoot;
			mpCardSprite		= mpHorizontalSprite;
			mpTextDescripion	= mpHorizontalDescripion;

			mpHorizontalRoot.SetActive( true );
			mpVerticalRoot.SetActive( false );
		}
		else
		{
			mpTextRoot			= mpVerticalTextRoot;
			mpStatsRoot			= mpVerticalStatsRoot;
			mpCardSprite		= mpVerticalSprite;
			mpTextDescripion	= mpVerticalDescripion;

			mpHorizontalRoot.SetActive( false );
			mpVerticalRoot.SetActive( true );
		}
		
		mpCardSprite.mainTexture = GetTexture("Equipment/" + this.mpStatsCard.mpEquipment.Image);
		mpCardSprite.MarkAsChanged();
		mpCardSprite.MakePixelPerfect();

		mpTextDescripion.text = CLocalisationManager.GetText( mpStatsCard.mpEquipment.Text );

		// Codes H, D and C show only the description; every other code shows the stats, with the
		// description shown too only on the vertical layout.
		if(mpStatsCard.mpEquipment.Code == "H" || mpStatsCard.mpEquipment.Code == "D" || mpStatsCard.mpEquipment.Code == "C")
		{
			mpTextRoot.SetActive( true );
			mpStatsRoot.SetActive( false );
		}
		else
		{
			mpTextRoot.SetActive( mpStatsCard.mpEquipment.Prefab == "V" );

			mpStatsRoot.SetActive( true );
		}

		//Zombie		- enemy
		//Chaos Agent	- enemy
		//Meat Machine	- enemy
		//Door			- frame
		//Rat			- enemy
		//Mutant		- enemy

		
		if(mpStatsCard.mpEquipment.Code == "S" || mpStatsCard.mpEquipment.Code == "W" || mpStatsCard.mpEquipment.Code == "G")
		{
			// Only codes S, W and G are cast to StatsWeapon and get hit values; for other codes
			// the stat labels keep whatever text they had.
			StatsWeapon weaponCard = (StatsWeapon)mpStatsCard.mpEquipment;

			// The modifier adds the game's combat and marksman values, plus 2 for a CATS card; a
			// positive total is drawn green and a negative one red, as it lowers or raises the
			// shown numbers.
			int modifier = CGameManager.mpGame.mnMarksCombat + CGameManager.mpGame.Marksman + (mpStatsCard.mbCats?2:0);

			if(modifier > 0)
			{
				mModifierColor = mGreen;
			}
			else if(modifier < 0)
			{
				mModifierColor = mRed;
			}
			else
			{
				mModifierColor = Color.white;
			}

			// Labels are looked up under the active stats root on each call, so they follow the
			// layout chosen above.
			mpZombieText		= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Zombies").GetComponent<UILabel>();
			mpChaosAgentText	= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Chaos").GetComponent<UILabel>();
			mpDoorText			= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Doors").GetComponent<UILabel>();
			mpMeatMachineText	= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Meat").GetComponent<UILabel>();
			mpMutantText		= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Mutants").GetComponent<UILabel>();
			mpRatsText			= mpStatsRoot.transform.FindChild("Text_Equipment_Stat_Rats").GetComponent<UILabel>();

			mpZombieText.color			= mModifierColor;
			mpChaosAgentText.color		= mModifierColor;
			mpDoorText.color			= mModifierColor;
			mpMeatMachineText.color		= mModifierColor;
			mpMutantText.color			= mModifierColor;
			mpRatsText.color			= mModifierColor;

			// Each shown value is the weapon's hit value minus the modifier, kept within 0 to 100:
			// with HitZombie 4, a modifier of 2 shows 2, a modifier of -3 shows 7, and HitZombie 1
			// with modifier 2 shows 0.
			mpZombieText.text			= Mathf.Clamp( (weaponCard.HitZombie - modifier), 0, 100 ).ToString();
			mpChaosAgentText.text		= Mathf.Clamp( (weaponCard.HitChaosAgent - modifier), 0, 100 ).ToString();
			mpDoorText.text				= Mathf.Clamp( (weaponCard.HitDoor - modifier), 0, 100 ).ToString();
			mpMeatMachineText.text		= Mathf.Clamp( (weaponCard.HitMeatMachine - modifier), 0, 100 ).ToString();
			mpMutantText.text			= Mathf.Clamp( (weaponCard.HitMutant - modifier), 0, 100 ).ToString();
			mpRatsText.text				= Mathf.Clamp( (weaponCard.HitRat - modifier), 0, 100 ).ToString();

			
		}
			
		// Determine how to populate the bottom row of icons

		// Electrical Icon:
		// Equipment Electrical flag = true, no scramble tokens [Card_UI_Electrical]
		// Equipment Electrical flag = true, scramble tokens present [Card_UI_Electrical_Scramble]
		// Equipment Electrical flag = false [Card_UI_Electrical2]
		if( mpStatsCard.mpEquipment.Electrical )
		{
			if( mpStatsCard.mnRoundsDisabled > 0 )
			{
				mpSpriteElectric.spriteName = "Card_UI_Electrical_Scramble";
				mpTextScramble.text = mpStatsCard.mnRoundsDisabled.ToString();
			}
			else
			{
				mpSpriteElectric.spriteName = "Card_UI_Electrical";
				mpTextScramble.text = string.Empty;
			}
		}
		else
		{
			mpSpriteElectric.spriteName = "Card_UI_Electrical2";
			mpTextScramble.text = string.Empty;
		}

		mpSpriteElectric.MarkAsChanged();
		mpSpriteElectric.MakePixelPerfect();

		// CATS Icon:
		// Equipment CATS flag = true, is cats card [Card_UI_Cats]
		// Equipment CATS flag = true, not cats card [Card_UI_Cats2]
		// Equipment CATS flag = false [Card_UI_Cats_Disabled]
		if( mpStatsCard.mpEquipment.CATS )
		{
			if( mpStatsCard.mbCats )
			{
				mpSpriteCats.spriteName = "Card_UI_Cats";
			}
			else
			{
				mpSpriteCats.spriteName = "Card_UI_Cats2";
			}
		}
		else
		{
			mpSpriteCats.spriteName = "Card_UI_Cats_Disabled";
		}
		
		mpSpriteCats.MarkAsChanged();
		mpSpriteCats.MakePixelPerfect();
	
		// Uses Icon:
		// Clips remaining, Equipment.Uses must be > 0 [Card_UI_Reload]
		// No clips, Equipment.Uses must be > 0 [Card_UI_Uses]
		// Equipment.Uses = 0 [Card_UI_Uses2]    
		if( mpStatsCard.mpEquipment.Uses > 0 )
		{
			
			if( mpStatsCard.mnClips > 0 )
			{
				mpSpriteUses.spriteName = "Card_UI_Reload";
			}
			else
			{
				mpSpriteUses.spriteName = "Card_UI_Uses";
			}

			mpTextUses.text = mpStatsCard.mnWeaponUses.ToString();
		}
		else
		{
			mpSpriteUses.spriteName = "Card_UI_Uses2";
			mpTextUses.text = string.Empty;
		}

		mpSpriteUses.MarkAsChanged();
		mpSpriteUses.MakePixelPerfect();
		
		Color typeColor = CStatsManager.GetColorFromText( mpType.TypeColour );

		// Tints exactly the first three entries, so mpTintSprites needs at least three.
		for(int i = 0 ; i < 3 ; ++i)
		{
			mpTintSprites[i].color = typeColor;
		}

		// Both glow halves take the same type colour as the tint sprites.
		mpGlow.transform.FindChild("Frame_Glow_Back").GetComponent<UISprite>().color = typeColor;
		mpGlow.transform.FindChild("Frame_Glow_Front").GetComponent<UISprite>().color = typeColor;

		// Puts this card back to unit scale at the end of every fill.
		transform.localScale = Vector3.one;
	}

	public void SetGlowState(bool state)
	{
		mpGlow.SetActive(state);
	}

	public override void Destroy()
	{
		base.Destroy ();
	}

	public override void Reset()
	{
		base.Reset();

		if(mbHasBeenflipped)
		{
			Debug.Log("Resetting Anim");

			mbHasBeenflipped = false;

			var card_equip	= transform.FindChild( "Card_Equip" );

			// Samples the turn clip at time 0 rather than playing it, posing the card at the
			// clip's first frame at once.
			card_equip.gameObject.SampleAnimation(card_equip.animation["Equip_Turn_01_FrontToBack"].clip, 0.0f);
		}
	}

	public void FlipCard()
	{
		mbHasBeenflipped = true;

		var card_equip	= transform.FindChild( "Card_Equip" );

		card_equip.animation.Play( "Equip_Turn_01_FrontToBack" );

		// Activates both faces, whichever of them was hidden before.
		card_equip.FindChild( "Back" ).gameObject.SetActive(true);
		card_equip.FindChild( "Front" ).gameObject.SetActive(true);
	}
}
