/*
 * Fills a room card from a StatsCardBase and manages the 3D prefab shown on its art. SetCardData
 * unloads the current prefab's texture, picks which of the trap, empty or monster layouts is
 * active from the card's Class, fills text and symbols, then calls SetPrefab to replace the prefab
 * instance and finally sets the card back. StartAnimation and ClearAnimation play clips on that
 * instance, and Reset unloads its texture.
 */
using UnityEngine;

public class HouseCard : SelectionCard
{
	private Transform cardFront;
	private Transform cardBack;
	public StatsCardBase mpStatsCard;
	public GameObject mpCardMonster;
	public GameObject mpCardTrap;
	public GameObject mpCardEmpty;
	public GameObject mpCardBack;
	public GameObject mpHighlight;
	public GameObject mpCardPrefab;

	public void Initialise()
	{
		// Resolves the highlight object along HouseCard/Room_Card/Highlight_Card, replacing any
		// value assigned beforehand.
		mpHighlight = transform.FindChild( "HouseCard" ).FindChild( "Room_Card" ).FindChild( "Highlight_Card" ).gameObject;
	}

	public void SetCardData( StatsCardBase theCard, bool isEscapeable = false, bool bPrefabFlip = false )
	{
		mpStatsCard	= theCard;

		// A null card returns after clearing mpStatsCard and leaves the visible layout as it was.
		if (mpStatsCard == null)
		{
			return;
		}
		
		// Calls this class's Destroy override, which unloads the current prefab's texture before
		// SetPrefab replaces the instance.
		Destroy();
		
		// Class picks the layout; a value not listed here changes no layout and goes straight to
		// the card back.
		switch( mpStatsCard.Class )
		{
			// Trap cards only fill their text; this branch makes no SetPrefab call.
			case "Trap":
				mpCardMonster.SetActive(false);
				mpCardEmpty.SetActive(false);
				mpCardTrap.SetActive(true);
				mpCardTrap.transform.FindChild("Text").FindChild("Text_Trap_Description").gameObject.GetComponent<UILabel>().text	= CLocalisationManager.GetText( mpStatsCard.CardText );
				mpCardTrap.transform.FindChild("Text").FindChild("Text_Trap_Name").gameObject.GetComponent<UILabel>().text			= CLocalisationManager.GetText( mpStatsCard.Name );
			break;
			case "Empty":
			case "Clear":
				mpCardMonster.SetActive(false);
				mpCardEmpty.SetActive(true);
				mpCardTrap.SetActive(false);
				mpCardEmpty.transform.FindChild("Text").FindChild("Text_Monster_Description").gameObject.GetComponent<UILabel>().text		= CLocalisationManager.GetText( mpStatsCard.CardText );
				SetPrefab( theCard, bPrefabFlip );
			break;
			// FirstAid and the Dump/Secret branch below both use the monster layout without
			// symbols, frames or attack value; they differ only in that Effect is shown for Dump
			// and Secret.
			case "FirstAid":
			{
				mpCardTrap.SetActive(false);
				mpCardEmpty.SetActive(false);
				mpCardMonster.SetActive(true);

				Transform temp	= mpCardMonster.transform.FindChild( "Art" );

				temp.FindChild( "Card_Monster_Escape_Symbol" ).gameObject.SetActive(false);
				temp.FindChild( "Card_Monster_Attack_Symbol" ).gameObject.SetActive(false);
				temp.FindChild( "Frames" ).gameObject.SetActive(false);
				temp.FindChild( "Effect" ).gameObject.SetActive(false);
				temp.FindChild( "Decoration" ).gameObject.SetActive(true);

				temp	= mpCardMonster.transform.FindChild( "Text" );
				temp.FindChild( "Text_Monster_Description" ).gameObject.GetComponent<UILabel>().text= CLocalisationManager.GetText( mpStatsCard.CardText );
				temp.FindChild( "Text_Monster_Name" ).gameObject.GetComponent<UILabel>().text		= CLocalisationManager.GetText( mpStatsCard.Name );
				temp.FindChild( "Text_Monster_Attack" ).gameObject.SetActive(false);

				SetPrefab( theCard, bPrefabFlip );

				break;
			}
			case "Dump":
			case "Secret":
			{
				mpCardTrap.SetActive(false);
				mpCardEmpty.SetActive(false);
				mpCardMonster.SetActive(true);

				Transform temp			= mpCardMonster.transform.FindChild( "Art" );

				temp.FindChild( "Card_Monster_Escape_Symbol" ).gameObject.SetActive(false);
				temp.FindChild( "Card_Monster_Attack_Symbol" ).gameObject.SetActive(false);
				temp.FindChild( "Frames" ).gameObject.SetActive(false);
				temp.FindChild( "Effect" ).gameObject.SetActive(true);
				temp.FindChild( "Decoration" ).gameObject.SetActive(true);

				temp					= mpCardMonster.transform.FindChild( "Text" );
				temp.FindChild( "Text_Monster_Description" ).gameObject.GetComponent<UILabel>().text= CLocalisationManager.GetText( mpStatsCard.CardText );
				temp.FindChild( "Text_Monster_Name" ).gameObject.GetComponent<UILabel>().text		= CLocalisationManager.GetText( mpStatsCard.Name );
				temp.FindChild( "Text_Monster_Attack" ).gameObject.SetActive(false);

				SetPrefab( theCard, bPrefabFlip );

				break;
			}
			case "Enemy":
			{
				mpCardTrap.SetActive(false);
				mpCardEmpty.SetActive(false);
				mpCardMonster.SetActive(true);

				Transform temp			= mpCardMonster.transform.FindChild( "Art" );
				temp.FindChild( "Frames" ).gameObject.SetActive(true);
				temp.FindChild( "Effect" ).gameObject.SetActive(true);
				temp.FindChild( "Decoration" ).gameObject.SetActive(false);
				temp.FindChild( "Card_Monster_Attack_Symbol" ).gameObject.SetActive(true);

				// Darkness, RatPack and ContaminatedRatPack share the rat symbol; any other Type
				// keeps the sprite name set previously.
				switch(mpStatsCard.Type)
				{
					case "Zombie":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Zombie";
						break;
					case "Darkness":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Rat";
						break;
					case "RatPack":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Rat";
						break;
					case "ContaminatedRatPack":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Rat";
						break;
					case "Mutant":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Mutant";
						break;
					case "ChaosAgent":
						temp.FindChild( "Card_Monster_Attack_Symbol" ).GetComponent<UISprite>().spriteName = "Symbol_Monster_Chaos_Agent";
						break;
				}

				// The no-escape symbol is shown when isEscapeable is false.
				temp.FindChild( "Card_Monster_Escape_Symbol" ).gameObject.SetActive( !isEscapeable );
				temp					= mpCardMonster.transform.FindChild( "Text" );
				temp.FindChild( "Text_Monster_Description" ).gameObject.GetComponent<UILabel>().text= CLocalisationManager.GetText( mpStatsCard.CardText );
				temp.FindChild( "Text_Monster_Name" ).gameObject.GetComponent<UILabel>().text		= CLocalisationManager.GetText( mpStatsCard.Name );

				var rating = temp.FindChild( "Text_Monster_Attack" ).gameObject;

				// A rating of 0 hides the attack label; any other value is shown as text.
				if(mpStatsCard.Rating == 0)
				{
					rating.SetActive( false );
				}
				else
				{
					rating.SetActive( true );
					rating.GetComponent<UILabel>().text = mpStatsCard.Rating.ToString();
				}

				SetPrefab( theCard, bPrefabFlip );
				break;
			}
		}
		// The room name on the back is the raw CardBack text, not localised, and the art is loaded
		// from Rooms/Room_ plus that text, e.g. CardBack "Hall" loads Rooms/Room_Hall.
		mpCardBack.transform.FindChild("Text").FindChild("Text_Room_Name").gameObject.GetComponent<UILabel>().text			= mpStatsCard.CardBack;

		Texture2D textureBack 	= (Resources.Load( "Rooms/Room_" + mpStatsCard.CardBack) as Texture2D);
		mpCardBack.transform.FindChild("Art").FindChild( "Art_Parent" ).FindChild( "Art_Sprite" ).gameObject.GetComponent<UITexture>().mainTexture			= textureBack as Texture;

	}

	public void SetPrefab(StatsCardBase houseCard, bool flipPrefab = false, string prefabOverride = "")
	{
		// An empty override uses the card's own Prefab name.
		string prefabName = prefabOverride == string.Empty ? houseCard.Prefab : prefabOverride;

		// Destroys any previous instance so at most one prefab exists per card.
		if(mpCardPrefab != null)
		{
			Object.Destroy( mpCardPrefab );	 
			mpCardPrefab = null;
		}

		Transform prefabParent;

		// Trap and Empty/Clear cards use their own art parent; every other class, including
		// FirstAid, Dump and Secret, uses the monster art parent.
		switch( houseCard.Class )
		{
			case "Trap"		: prefabParent = mpCardTrap.transform.FindChild("Art").FindChild("Art_Parent"); break;
			case "Empty"	: 
			case "Clear"	: prefabParent = mpCardEmpty.transform.FindChild("Art").FindChild("Art_Parent"); break;

			default			: prefabParent = mpCardMonster.transform.FindChild("Art").FindChild("Art_Parent"); break;
		}

		GameObject anObject = Resources.Load( "Prefabs/Monsters/" + prefabName ) as GameObject;

		// A name with no matching resource leaves the card without a prefab.
		if(anObject != null)
		{
			mpCardPrefab = Object.Instantiate(anObject) as GameObject;

			mpCardPrefab.transform.parent = prefabParent.transform;

			// Fixed local offset and unit scale under the art parent; flipping turns the instance
			// 180 degrees about its Y axis.
			mpCardPrefab.transform.localPosition	= new Vector3(0.9f, 3.1f, 0.0f);
			mpCardPrefab.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);

			if(flipPrefab)
			{
				mpCardPrefab.transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
			}

		}
		else
		{
			mpCardPrefab = null;
		}

	}

	public void StartAnimation()
	{
		// Empty and Clear cards animate the Texture_BG child and all others the Texture child;
		// with no prefab nothing plays.
		if(mpCardPrefab != null)
		{
			if( mpStatsCard.Name	!= "Other_Empty_Name" 	&& mpStatsCard.Name		!= "Other_Clear_Name")
			{
				mpCardPrefab.transform.FindChild("Texture").animation.Play();
			}
			
		}

		if(mpCardPrefab != null && (mpStatsCard.Name == "Other_Empty_Name" || mpStatsCard.Name == "Other_Clear_Name"))
		{
			mpCardPrefab.transform.FindChild("Texture_BG").animation.Play();
		}
			
	}

	public void ClearAnimation()
	{
		if(mpCardPrefab != null)
		{
			// Plays the named fade-out clip on the Texture child.
			mpCardPrefab.transform.FindChild("Texture").animation.Play("Monster_Art_Fade_Out");
		}
	}
	
	public override void Destroy()
	{
		if(mpCardPrefab == null)
		{
			return;
		}

		// Assumes the prefab's first child has a UITexture and unloads its texture. The instance
		// itself is destroyed in SetPrefab.
		Transform texture = mpCardPrefab.transform.GetChild(0);
		if(texture != null)
		{
			Resources.UnloadAsset(texture.GetComponent<UITexture>().mainTexture);
		}
	}


	public override void Reset()
	{
		// Runs the base reset, then unloads the prefab's texture through Destroy.
		base.Reset();

		Destroy();
	}
}
