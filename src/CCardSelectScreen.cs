/*
 * Lets the player page through a list of cards, pick one and return to the game screen. The first
 * and last nodes are entry and exit points, and the nodes between them hold the visible cards in
 * mpCards. The arrows slide every card one node along, create the incoming card and destroy the
 * outgoing one. Update toggles the selection on click, and Continue either makes the selection the
 * current combat or drops it.
 */
using UnityEngine;
using System;
using System.Collections;

public class CCardSelectScreen : CGameScreen 
{
	public int mnNodeNumber = 4;
	private Transform[] mpNodes;
	private GameObject[] mpCards;

	private int mnIndex;

	private UILabel mpTitleText;
	private UILabel mpInfoText;

	private bool mbRequiresSelect = true;
	private bool mbShowCancel = true;
	private bool mbSetCombatCard = true;

	private EGameState meTargetState;

	private GameObject mpLeftArrow;
	private GameObject mpRightArrow;
	private GameObject mpContinue;
	private GameObject mpCancel;

	public System.Collections.Generic.List<StatsCardBase> mlHouseCards;
	private HouseCard mpSelected;
	private StatsCardBase mpSelectedStats;

	/// <summary>
	/// Shows list entry index in slot card at node, or entry 0 when the list has exactly one card,
	/// and slides it to newNode when that is a valid node. A card whose stats match the selection
	/// is highlighted and becomes mpSelected, so the selection survives cards scrolling out and
	/// back.
	/// </summary>
	private void CreateCard(int index, int card, int node, int newNode = -1, bool destroy = false)
	{
		UnityEngine.Object oHouseCard 	 = Resources.Load("Prefabs/Cards/Card_House_Parent") as GameObject;
		GameObject		   oHouse 		 = Instantiate(oHouseCard) as GameObject;
		HouseCard		   hHouseCard	 = oHouse.transform.GetComponent<HouseCard>();

		oHouse.transform.parent = transform;
		oHouse.transform.localPosition = mpNodes[node].localPosition;
		oHouse.transform.localRotation = Quaternion.Euler(0,180,0);
		oHouse.transform.localScale = Vector3.one;

		if (newNode >= 0 && newNode < mpNodes.Length)
		{
			hHouseCard.StartMove(mpNodes[newNode].localPosition, destroy);
		}

		hHouseCard.Initialise();
		if (mlHouseCards.Count > 1)
		{
		hHouseCard.SetCardData(
			mlHouseCards[index], 
			mlHouseCards[index].Escape, 
			true);

		hHouseCard.mpHighlight.SetActive(false);
		}

		else if (mlHouseCards.Count > 0)
		{
			hHouseCard.SetCardData(
				mlHouseCards[0], 
				mlHouseCards[0].Escape, 
				true);
			
			hHouseCard.mpHighlight.SetActive(false);
		}

		if (hHouseCard.mpStatsCard == mpSelectedStats)
		{
			mpSelected = hHouseCard;
			hHouseCard.mpHighlight.SetActive(true);
		}

		mpCards[card] 				   = oHouse;
	}

	private void OnEnable()
	{
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
		StartCoroutine(SetDisabled());
	}

	/// <summary>
	/// Waits one frame before setting Continue, so the change comes after the frame in which the
	/// screen was enabled: disabled while a selection is required, else enabled.
	/// </summary>
	private IEnumerator SetDisabled()
	{
		yield return null;
		mpContinue.GetComponent<UIButton>().isEnabled = !mbRequiresSelect;
	}

	public override void Initialise()
	{
		Transform cTranform = transform.FindChild("GUILayer");

		mpCancel = cTranform.FindChild("Anchor - BottomLeft").FindChild("Button_Cancel").gameObject;
		mpContinue = cTranform.FindChild("Anchor - BottomRight").FindChild("Button_Continue").gameObject;

		mpTitleText = cTranform.FindChild("Anchor - Top").FindChild("Text_Menu_Title").GetComponent<UILabel>();
		mpInfoText = cTranform.FindChild("Anchor - Center").FindChild("Text_CardSelect_Info").GetComponent<UILabel>();

		cTranform = cTranform.FindChild("Anchor - Center").FindChild("Card_Nodes");

		mlHouseCards = new System.Collections.Generic.List<StatsCardBase>();

		mpNodes = new Transform[mnNodeNumber];
		for(int i = 0; i < mpNodes.Length; i++)
		{
			mpNodes[i] = cTranform.FindChild("Node_Card_0" + (i + 1));
		}

		mnIndex = 0;
		// The end nodes hold no card, so with the default 4 nodes there are 2 slots, and slot j
		// sits at node j + 1.
		mpCards = new GameObject[mpNodes.Length - 2];
	}

	/// <summary>
	/// Copies the list, clears any selection and fills slot j with entry j at node j + 1. Nothing
	/// is created for an empty list.
	/// </summary>
	public void CardSelect(System.Collections.Generic.List<StatsCardBase> equipment)
	{
		mnIndex = 0;
		mlHouseCards.Clear();
		foreach(StatsCardBase et in equipment)
		{
			mlHouseCards.Add(et);
		}

		mpSelected = null;
		mpSelectedStats = null;

		if (mlHouseCards.Count > 0)
		{
			Debug.Log("Cards " + mlHouseCards.Count);
			Debug.Log("Nodes " + mpNodes.Length);

			for (int i = 1; i < mpNodes.Length - 1; i++)
			{
				Debug.Log(i);
				CreateCard(mnIndex + i - 1, i - 1, i);
			}
		}

		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);

	}

	/// <summary>
	/// Cancel is shown or hidden as showCancel asks.
	/// </summary>
	public void SetOptions(bool showCancel, bool requireSelection, bool setCard, EGameState targetState = EGameState.GS_None)
	{
		mbShowCancel = showCancel;
		mbRequiresSelect = requireSelection;
		mbSetCombatCard = setCard;
		meTargetState = targetState;
		
		mpCancel.SetActive(mbShowCancel);
	}

	public void SetText(string title, string info)
	{
		// %enemiesLeft becomes the number of entries in the game's current combat list.
		info = info.Replace("%enemiesLeft", CGameManager.mpGame.mlCurrentCombat.Count.ToString());
		mpTitleText.text = title;
		mpInfoText.text = info;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, Mathf.Infinity))
			{
				HouseCard theCard = hit.collider.gameObject.GetComponent<HouseCard>();
				
				if (theCard != null)
				{
					// Clicking the selected card again clears the selection and, when a selection
					// is required, disables Continue. Clicking another card moves the highlight to
					// it.
					if (mpSelectedStats == theCard.mpStatsCard)
					{
						if (mbRequiresSelect)
							mpContinue.GetComponent<UIButton>().isEnabled = false;
						theCard.mpHighlight.SetActive(false);
						mpSelected = null;
						mpSelectedStats = null;
					}
					else
					{
						if (mbRequiresSelect)
							mpContinue.GetComponent<UIButton>().isEnabled = true;
						if (mpSelected != theCard && mpSelected != null)
						mpSelected.mpHighlight.SetActive(false);
						
						theCard.mpHighlight.SetActive(false);
						mpSelectedStats = theCard.mpStatsCard;
						mpSelected = theCard;
						theCard.mpHighlight.SetActive(true);
					}
				}
			}
		}
	}

	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
		{
			string buttonName = hit.collider.gameObject.name;
			switch (buttonName)
			{
				case "Button_Cancel":
					// Cancel destroys every HouseCard object except the game's own mpHouseCard and
					// sends the game back to GS_Responce.
					HouseCard[] pTempCard = UnityEngine.Object.FindObjectsOfType(typeof(HouseCard)) as HouseCard[];
					foreach (HouseCard oCard in pTempCard)
					{
						if (oCard != CGameManager.mpGame.mpHouseCard)
							Destroy(oCard.gameObject);
					}

					CUIManager.SetActiveScreen("Game", 0.1f, 0.1f, false, false);
					CGameManager.mpGame.GameState = EGameState.GS_Responce;
					break;
				
				// When mbSetCombatCard is false, or nothing is selected, the selection is discarded.
				// Otherwise it becomes the current combat, and its localised name fills the
				// encounter announcement.
				case "Button_Continue":
					//assign current combat
					if (mbSetCombatCard && mpSelectedStats != null)
					{
						CGameManager.SetCurrentCombat(mpSelectedStats);
						
						//Announce encounter
						CGameManager.mpGame.mpMessageBox.SetText(CLocalisationManager.GetText("Announcement_EncounterEnemy", 
					                                                                       CLocalisationManager.ETextType.EAllText).Replace("%name",
					                                                 CLocalisationManager.GetText(mpSelectedStats.Name, CLocalisationManager.ETextType.EAllText)), string.Empty, string.Empty);
					}
					else
					{
						mpSelectedStats = null;
					}

					// Every HouseCard except the game's own mpHouseCard is destroyed before
					// returning to the game screen.
					HouseCard[] pTempCard2 = UnityEngine.Object.FindObjectsOfType(typeof(HouseCard)) as HouseCard[];
					foreach (HouseCard oCard in pTempCard2)
					{
						if (oCard != CGameManager.mpGame.mpHouseCard)
							Destroy(oCard.gameObject);
					}

					CUIManager.SetActiveScreen("Game", 0.1f, 0.1f, false, false);

					if (meTargetState != EGameState.GS_None)
					{
						CGameManager.mpGame.GameState = meTargetState;
					}
							break;
				case "Button_ArrowRight":
						// Each card shifts one slot left and moves to that slot's node; the card
						// in slot 0 goes to node 0 and is destroyed on arrival. Example: 5 cards
						// with mnIndex 3 show entries 3 and 4. mnIndex becomes 4, and entry 5
						// wraps to 0 and enters at the last node, sliding to node 2, so entries 4
						// and 0 show.
						foreach(GameObject oCurrentCard in mpCards)
						{
							int i = Array.IndexOf(mpCards, oCurrentCard);
							if (i > 0)
							{
								mpCards[i - 1] = oCurrentCard;
								oCurrentCard.GetComponent<HouseCard>().StartMove(mpNodes[i].localPosition);
							}
							else
							{
								oCurrentCard.GetComponent<HouseCard>().StartMove(mpNodes[i].localPosition, true);
							}
						}

						mnIndex++;
						if (mnIndex >= mlHouseCards.Count)
						{
							mnIndex = 0;
						}

						int iTempIndex = mnIndex + 1;
						if (iTempIndex >= mlHouseCards.Count)
						{
							iTempIndex = 0;
						}

						CreateCard(iTempIndex, mpCards.Length - 1, mpNodes.Length - 1, mpNodes.Length - 2);

						break;
				case "Button_ArrowLeft":
						// Walks from the last slot back, so each card is copied up before its own
						// slot is overwritten. The last card goes to the exit node and is
						// destroyed, and the entry before mnIndex (wrapping from 0 to the last
						// entry) enters at node 0 and slides to node 1.
						for (int i = mpCards.Length - 1; i >= 0; i--)
						{
							GameObject oCurrentCard = mpCards[i];
							
							if (i < mpCards.Length - 1)
							{
								mpCards[i + 1] = oCurrentCard;
								oCurrentCard.GetComponent<HouseCard>().StartMove(mpNodes[i + 2].localPosition);
							}
							else
							{
								oCurrentCard.GetComponent<HouseCard>().StartMove(mpNodes[i + 2].localPosition, true);
							}
						}

						mnIndex--;
						if (mnIndex < 0)
						{
							mnIndex = mlHouseCards.Count - 1;
						}

						CreateCard(mnIndex, 0, 0, 1);

						break;
				default:
							break;
			}
		}
	}
}
