/*
 * Runs an equipment-pick screen that shows available equipment cards two at a time in a carousel
 * and lets the player click cards to select them, either spending equipment points on several
 * items or taking exactly one. Category buttons call AlterCodes, which narrows the allowed codes,
 * releases the shown cards and rebuilds mlEquipmentCards through AddCardData; CreateCard and
 * CreateSingleCard then place card objects on the node transforms. Update handles clicks,
 * selecting or deselecting under the 13-item, one-gun and one-heavy limits, and also
 * press-and-hold enlarging. OnButtonPress handles the arrows, reveal, own-picks view, cancel and
 * continue. Initialise must run before OnEnable, SetOptions or SetAllowedCodes, since they use the
 * objects it looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEquipmentScreen : CEquipmentBase
{
	/// <summary>
	/// World position the held card had before it was enlarged; StartScale moves it back there when
	/// it is shrunk.
	/// </summary>
	private Vector3 mpCardStartPosition;
	private GameObject mpCurrent;

	/// <summary>
	/// Index into mlEquipmentCards of the card in slot 0 of mpCards; the arrow buttons step it with
	/// wraparound.
	/// </summary>
	private int mnIndex;

	private GameObject mpLeftArrow;

	private GameObject mpRightArrow;

	private UILabel mpTextPoints;

	private UILabel mpTextInfo;

	/// <summary>
	/// Category codes whose cards AddCardData offers; after AlterCodes it holds a single code.
	/// </summary>
	private List<string> mlAllowedCodes;

	/// <summary>
	/// Nonzero while a gun ("G") is owned or picked, which blocks picking another; mnHeavies does
	/// the same for "W".
	/// </summary>
	private int mnGuns;

	private int mnHeavies;

	/// <summary>
	/// Owned items plus picks; a new pick is refused once this reaches 13.
	/// </summary>
	private int mnTotal;

	/// <summary>
	/// Number of cards picked since OnEnable or SetOptions reset it; Update adds it to the owned
	/// count to get mnTotal.
	/// </summary>
	private int mnEquipmentCurrent;

	/// <summary>
	/// True for spending points on several picks, false for taking a single item that replaces any
	/// earlier pick.
	/// </summary>
	private bool mbPointBased;

	/// <summary>
	/// When set, category buttons are ignored unless AlterCodes is forced, and the Select button is
	/// hidden.
	/// </summary>
	private bool mbLockToggle;

	private bool mbRequiresSelect;

	/// <summary>
	/// Picks made on this screen; they persist across enables until ClearSelection, which is why
	/// OnEnable recomputes their cost.
	/// </summary>
	public List<StatsEquipmentBase> mlSelectedCards;

	/// <summary>
	/// Cards the carousel cycles through: the filtered catalogue, or the player's picks after
	/// Button_Select.
	/// </summary>
	public List<StatsEquipmentBase> mlEquipmentCards;

	private int mnSelectedCost;

	/// <summary>
	/// Six category toggles at indices 0 to 5, followed by the Select button at index 6.
	/// </summary>
	private GameObject[] mpRadioButtons;

	private GameObject mpCancel;

	private GameObject mpContinue;

	private GameObject mpReveal;

	/// <summary>
	/// When set, Continue writes meExitState into the game state.
	/// </summary>
	private bool mbAlterScreenState;

	private EGameState meExitState;

	private Dictionary<int, string> mCardLetter;

	/// <summary>
	/// Card under the pointer during the current press; cleared on release.
	/// </summary>
	private EquipmentCard pSelected;

	/// <summary>
	/// Stops the enlarge or shrink animation from replaying while the same press is held.
	/// </summary>
	private bool bScalePlayed;

	/// <summary>
	/// Seconds the pointer has been held down; past 1 the card under it enlarges.
	/// </summary>
	private float mfEnlargeTimer;

	/// <summary>
	/// Four nodes: two visible slots (nodes 1 and 2) with an entry and exit node on each side, so
	/// mpCards gets two slots.
	/// </summary>
	private int mnNodeNumber = 4;

	public bool ConfirmEnable
	{
		set
		{
			mpContinue.SetActive(value);
		}
	}

	public bool BackEnable
	{
		set
		{
			mpCancel.SetActive(value);
		}
	}

	public bool RequireSelection
	{
		set
		{
			mbRequiresSelect = value;
			// Turning the requirement on disables Continue at once; Update enables it again on the
			// first pick.
			mpContinue.GetComponent<UIButton>().isEnabled = !mbRequiresSelect;
		}
	}

	public int CurrentCost
	{
		get
		{
			return mnSelectedCost;
		}
	}

	public bool PointSelection
	{
		get
		{
			return mbPointBased;
		}
	}

	public List<StatsEquipmentBase> SelectedEquipment
	{
		get
		{
			return mlSelectedCards;
		}
	}

	/// <summary>
	/// Resets the cost and both card lists; the glow states of cards already shown are left as they
	/// are.
	/// </summary>
	public void ClearSelection()
	{
		mnSelectedCost = 0;
		mlSelectedCards.Clear();
		mlEquipmentCards.Clear();
	}

	public void OnDisable()
	{
	}

	public override void Initialise()
	{
		base.Initialise();
		// Every UI object is found by its child path under EquipmentCards, so these names must
		// match the scene hierarchy.
		Transform pParent = base.transform.FindChild("EquipmentCards").FindChild("Anchor - Center");
		mpTextPoints = pParent.FindChild("Text_EquipmentSelect_Points").GetComponent<UILabel>();
		mpTextInfo = pParent.FindChild("Text_EquipmentSelect_PointsInformation").GetComponent<UILabel>();
		mpRadioButtons = new GameObject[7];
		mpRadioButtons[0] = pParent.FindChild("Button_Clothing").gameObject;
		mpRadioButtons[1] = pParent.FindChild("Button_Device").gameObject;
		mpRadioButtons[2] = pParent.FindChild("Button_Gun").gameObject;
		mpRadioButtons[3] = pParent.FindChild("Button_HTH").gameObject;
		mpRadioButtons[4] = pParent.FindChild("Button_Heavy").gameObject;
		mpRadioButtons[5] = pParent.FindChild("Button_Special").gameObject;
		if (mCardLetter == null)
		{
			mCardLetter = new Dictionary<int, string>();
		}
		CreateCardLetters();
		mpCurrent = base.transform.FindChild("EquipmentCards").FindChild("Anchor - Bottom").FindChild("Button_Select")
			.gameObject;
		mlAllowedCodes = new List<string>();
		mlSelectedCards = new List<StatsEquipmentBase>();
		mlEquipmentCards = new List<StatsEquipmentBase>();
		mnSelectedCost = 0;
		pParent = pParent.FindChild("Card_Nodes");
		// mpNodes must be sized before mpCards, whose length is two less: 4 nodes give 2 card
		// slots.
		mpNodes = new Transform[mnNodeNumber];
		for (int i = 0; i < mpNodes.Length; i++)
		{
			mpNodes[i] = pParent.FindChild("Node_Card_0" + (i + 1));
		}
		mpCenterNode = pParent.FindChild("Node_Card_Center");
		mnIndex = 0;
		mpCards = new GameObject[mpNodes.Length - 2];
		pParent = base.transform.FindChild("EquipmentCards");
		mpLeftArrow = pParent.FindChild("Anchor - Left").FindChild("Button_ArrowLeft").gameObject;
		mpRightArrow = pParent.FindChild("Anchor - Right").FindChild("Button_ArrowRight").gameObject;
		mpCancel = pParent.FindChild("Anchor - BottomLeft").FindChild("Button_Cancel").gameObject;
		mpContinue = pParent.FindChild("Anchor - BottomRight").FindChild("Button_Continue").gameObject;
		pParent = base.transform.FindChild("EquipmentCards").FindChild("Anchor - Bottom");
		mpRadioButtons[6] = pParent.FindChild("Button_Select").gameObject;
		mpReveal = pParent.FindChild("Button_BuyReveal").gameObject;
		mlAllowedCodes = new List<string>();
		mnEquipmentCurrent = 0;
		mnGuns = 0;
		mnHeavies = 0;
		mnTotal = 0;
		mbLockToggle = false;
		// Point mode with unlocked toggles is the default until SetOptions changes it.
		mbPointBased = true;
	}

	public void OnEnable()
	{
		// Picks survive disabling, so their cost is recomputed from their type codes rather than
		// carried over.
		mnSelectedCost = CalculateCost();
		mnEquipmentCurrent = 0;
		// mnTotal starts as the owned count; Update and SetTextItems add the picks to it.
		mnTotal = CGameManager.mpGame.Equipment.Count;
		// Owned and already-picked guns both count. For example, with one gun owned mnGuns is 1,
		// and Update refuses any G card.
		mnGuns = CGameManager.mpGame.Equipment.FindAll((WeaponInfo g) => g.mpEquipment.Code == "G").Count + mlSelectedCards.FindAll((StatsEquipmentBase h) => h.Code == "G").Count;
		mnHeavies = CGameManager.mpGame.Equipment.FindAll((WeaponInfo h) => h.mpEquipment.Code == "W").Count + mlSelectedCards.FindAll((StatsEquipmentBase h) => h.Code == "W").Count;
		// The reveal option is offered only on medium difficulty and only until the cards are
		// revealed.
		mpReveal.SetActive(CGameManager.meGameDifficulty == EGameDifficulty.GD_Medium && !CGameManager.mpGame.CardsRevealed);
		mpRadioButtons[0].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleClothingCode");
		mpRadioButtons[0].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleClothingName");
		mpRadioButtons[1].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleDevicesCode");
		mpRadioButtons[1].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleDevicesName");
		mpRadioButtons[2].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleGunCode");
		mpRadioButtons[2].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleGunName");
		mpRadioButtons[3].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHtHCode");
		mpRadioButtons[3].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHtHName");
		mpRadioButtons[4].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHeavyWeaponCode");
		mpRadioButtons[4].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleHeavyWeaponName");
		mpRadioButtons[5].transform.FindChild("EquipmentSelect_Toggle").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleSpecialCode");
		mpRadioButtons[5].transform.FindChild("EquipmentSelect_Toggle_Title").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_ToggleSpecialName");
		mpRadioButtons[6].transform.FindChild("Text_EquipmentSelect_CurrentlySelected ").GetComponent<UILabel>().text = CLocalisationManager.GetText("EquipmentSelect_CurrentlySelected");
		// Checks the hand-to-hand toggle as the category shown on entry.
		mpRadioButtons[3].GetComponent<UICheckbox>().isChecked = true;
		CSoundManager.SetButtonSFXAll(CSoundManager.SFXVolume);
		// Keeps Continue disabled on re-entry when a pick is required.
		if (mbRequiresSelect)
		{
			mpContinue.GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// A null list allows all six codes, but only the first code is then shown, since AlterCodes
	/// reduces the list to it. A list passed in is kept by reference, so the caller's list is
	/// cleared down to its first code as well. If toggles are locked and forceUpdate is false,
	/// AlterCodes does nothing and no cards are built.
	/// </summary>
	public void SetAllowedCodes(List<string> lCodes = null, bool forceUpdate = false)
	{
		if (lCodes == null)
		{
			mlAllowedCodes = new List<string>();
			mlAllowedCodes.Add("C");
			mlAllowedCodes.Add("D");
			mlAllowedCodes.Add("H");
			mlAllowedCodes.Add("G");
			mlAllowedCodes.Add("W");
			mlAllowedCodes.Add("S");
		}
		else
		{
			mlAllowedCodes = lCodes;
		}
		if (mlAllowedCodes.Count > 0)
		{
			AlterCodes(mlAllowedCodes[0], forceUpdate);
		}
	}

	/// <summary>
	/// Applies the mode for this visit: it resets the session pick count, shows Select only when
	/// toggles are free, and refreshes both labels. meExitState keeps its previous value when
	/// targetState is GS_None.
	/// </summary>
	public void SetOptions(bool lockToggle, bool pointBased, bool alterScreenState = false, EGameState targetState = EGameState.GS_None)
	{
		mbLockToggle = lockToggle;
		mbPointBased = pointBased;
		mnEquipmentCurrent = 0;
		mpCurrent.SetActive(!mbLockToggle);
		SetTextItems();
		SetTextInfo();
		mbAlterScreenState = alterScreenState;
		if (targetState != EGameState.GS_None)
		{
			meExitState = targetState;
		}
	}

	/// <summary>
	/// Builds one carousel card for mlEquipmentCards[index] at the given node and stores it in
	/// mpCards[card]. If newNode lies within 0 to 3, StartMove sends the card there; other values
	/// leave it at node. The card glows when its equipment is already in mlSelectedCards, matched
	/// by reference.
	/// </summary>
	private void CreateCard(int index, int card, int node, int newNode = -1, bool destroy = false, bool addSlot = false, bool faceUp = true)
	{
		WeaponInfo pStats = new WeaponInfo(mlEquipmentCards[index]);
		GameObject pCard = RecycleCard();
		mpCurrentCards.Add(pCard);
		if (CGameManager.mpGame.CardsRevealed)
		{
			pCard.transform.FindChild("Card_Equip").FindChild("Front").gameObject.SetActive(false);
			pCard.transform.FindChild("Card_Equip").FindChild("Back").gameObject.SetActive(true);
		}
		else
		{
			pCard.transform.FindChild("Card_Equip").FindChild("Front").gameObject.SetActive(true);
			pCard.transform.FindChild("Card_Equip").FindChild("Back").gameObject.SetActive(false);
		}
		EquipmentCard pEquipmentCard = pCard.GetComponent<EquipmentCard>();
		pCard.transform.parent = base.transform;
		pCard.transform.localPosition = mpNodes[node].localPosition;
		pCard.transform.localRotation = Quaternion.Euler(0f, faceUp ? 180 : 0, 0f);
		if (newNode >= 0 && newNode < mpNodes.Length)
		{
			pEquipmentCard.StartMove(mpNodes[newNode].localPosition, destroy, null);
		}
		pEquipmentCard.Initialse();
		pEquipmentCard.SetCardData(pStats, true);
		if (mlSelectedCards.Find((StatsEquipmentBase c) => c == pEquipmentCard.mpStatsCard.mpEquipment) == null)
		{
			pEquipmentCard.SetGlowState(false);
		}
		else
		{
			pEquipmentCard.SetGlowState(true);
		}
		mpCards[card] = pCard;
	}

	/// <summary>
	/// Used when only one card is available. It sits on the center node and is not stored in
	/// mpCards, so the arrows, which are hidden in that case, never move it.
	/// </summary>
	private void CreateSingleCard(bool faceUp = true)
	{
		WeaponInfo pStats = new WeaponInfo(mlEquipmentCards[0]);
		GameObject pCard = RecycleCard();
		mpCurrentCards.Add(pCard);
		EquipmentCard pEquipmentCard = pCard.GetComponent<EquipmentCard>();
		pCard.transform.parent = base.transform;
		pCard.transform.localPosition = mpCenterNode.localPosition;
		pCard.transform.localRotation = Quaternion.Euler(0f, faceUp ? 180 : 0, 0f);
		pEquipmentCard.Initialse();
		pEquipmentCard.SetCardData(pStats, true);
		if (mlSelectedCards.Find((StatsEquipmentBase c) => c == pEquipmentCard.mpStatsCard.mpEquipment) == null)
		{
			pEquipmentCard.SetGlowState(false);
		}
		else
		{
			pEquipmentCard.SetGlowState(true);
		}
	}

	/// <summary>
	/// Handles a press in three phases each frame. On the down frame a click toggles selection,
	/// every held frame (including the down frame) drives enlarging, and release resets the hold
	/// state.
	/// </summary>
	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity))
			{
				pSelected = hitInfo.collider.gameObject.GetComponent<EquipmentCard>();
				if (pSelected != null)
				{
					// Special cards can be viewed and enlarged but never picked here.
					if (pSelected.mpStatsCard.mpEquipment.Code == "S")
					{
						return;
					}
					if (mlSelectedCards.Find((StatsEquipmentBase c) => c == pSelected.mpStatsCard.mpEquipment) == null)
					{
						// For example, 11 owned plus 2 picked gives mnTotal 13, so a third pick
						// fails.
						if (mnTotal >= 13)
						{
							CSoundManager.PlaySFX("SFX_Fail");
							return;
						}
						if (pSelected.mpStatsCard.mpEquipment.Code == "G" && mnGuns > 0)
						{
							CSoundManager.PlaySFX("SFX_Fail");
							return;
						}
						if (pSelected.mpStatsCard.mpEquipment.Code == "W" && mnHeavies > 0)
						{
							CSoundManager.PlaySFX("SFX_Fail");
							return;
						}
						if (mbPointBased)
						{
							// For example, with 10 points and 7 spent, a card costing 4 gives 11 >
							// 10 and fails, while a card costing 3 fits exactly.
							if (mnSelectedCost + pSelected.mpType.Cost <= CGameManager.mpGame.EquipmentPoints)
							{
								pSelected.SetGlowState(true);
								CSoundManager.PlaySFX("SFX_Select");
								mnSelectedCost += pSelected.mpType.Cost;
								mlSelectedCards.Add(pSelected.mpStatsCard.mpEquipment);
								mnEquipmentCurrent++;
								if (pSelected.mpStatsCard.mpEquipment.Code == "G")
								{
									mnGuns = 1;
								}
								else if (pSelected.mpStatsCard.mpEquipment.Code == "W")
								{
									mnHeavies = 1;
								}
							}
							else
							{
								CSoundManager.PlaySFX("SFX_Fail");
							}
						}
						else
						{
							// Single-pick mode: a new pick replaces the old one, so every card in
							// the scene loses its glow first.
							if (mlSelectedCards.Count > 0)
							{
								// The replaced pick no longer counts as the gun or heavy.
								if (mlSelectedCards[0].Code == "G")
								{
									mnGuns = 0;
								}
								else if (mlSelectedCards[0].Code == "W")
								{
									mnHeavies = 0;
								}
								EquipmentCard[] pAllCards = UnityEngine.Object.FindObjectsOfType(typeof(EquipmentCard)) as EquipmentCard[];
								foreach (EquipmentCard equipmentCard in pAllCards)
								{
									equipmentCard.SetGlowState(false);
								}
								mlSelectedCards.Clear();
							}
							// Exactly one pick exists in this mode.
							mnEquipmentCurrent = 1;
							pSelected.SetGlowState(true);
							CSoundManager.PlaySFX("SFX_Select");
							mlSelectedCards.Add(pSelected.mpStatsCard.mpEquipment);
							if (pSelected.mpStatsCard.mpEquipment.Code == "G")
							{
								mnGuns = 1;
							}
							else if (pSelected.mpStatsCard.mpEquipment.Code == "W")
							{
								mnHeavies = 1;
							}
						}
						// The first pick unlocks Continue when a selection is required.
						if (mbRequiresSelect && !mpContinue.GetComponent<UIButton>().isEnabled)
						{
							mpContinue.GetComponent<UIButton>().isEnabled = true;
						}
					}
					else
					{
						// Clicking a card that is already picked deselects it and refunds its
						// cost.
						pSelected.SetGlowState(false);
						CSoundManager.PlaySFX("SFX_DeSelect");
						mnSelectedCost -= pSelected.mpType.Cost;
						mlSelectedCards.Remove(pSelected.mpStatsCard.mpEquipment);
						if (mbRequiresSelect && mlSelectedCards.Count == 0)
						{
							mpContinue.GetComponent<UIButton>().isEnabled = false;
						}
						if (pSelected.mpStatsCard.mpEquipment.Code == "G")
						{
							mnGuns = 0;
						}
						else if (pSelected.mpStatsCard.mpEquipment.Code == "W")
						{
							mnHeavies = 0;
						}
						mnEquipmentCurrent--;
					}
					// Recomputes the owned-plus-picked total used by the 13-item limit.
					mnTotal = CGameManager.mpGame.Equipment.Count + mnEquipmentCurrent;
					SetTextItems();
				}
			}
			// The reveal costs 2 points, so the button is disabled when fewer than 2 remain, for
			// example 9 points with 8 spent.
			if (CGameManager.meGameDifficulty == EGameDifficulty.GD_Medium)
			{
				if (CGameManager.mpGame.EquipmentPoints - mnSelectedCost < 2)
				{
					mpReveal.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					mpReveal.GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
		// GetMouseButton is also true on the down frame, so clicking an enlarged card both toggles
		// its selection and starts shrinking it.
		if (Input.GetMouseButton(0))
		{
			Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity))
			{
				pSelected = hitInfo.collider.gameObject.GetComponent<EquipmentCard>();
				// Revealed cards use the Back animations and the others use the plain ones;
				// otherwise the two branches match.
				if (CGameManager.mpGame.CardsRevealed)
				{
					if (pSelected != null)
					{
						// An enlarged card shrinks on the first held frame, back to the position
						// it was taken from.
						if (pSelected.bScaled)
						{
							if (!bScalePlayed)
							{
								pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_OUT");
								bScalePlayed = true;
								pSelected.bScaled = false;
								pSelected.StartScale(mpCardStartPosition);
							}
						}
						else if (mfEnlargeTimer > 1f)
						{
							if (!bScalePlayed)
							{
								pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_Back_IN");
								mpCardStartPosition = pSelected.transform.position;
								bScalePlayed = true;
								pSelected.bScaled = true;
								pSelected.StartScale(mpCenterNode.position);
							}
						}
						else
						{
							// Held frames add up toward the 1-second threshold. Moving onto
							// another card during the same press keeps the accumulated time.
							mfEnlargeTimer += Time.deltaTime;
						}
					}
				}
				else if (pSelected != null)
				{
					if (pSelected.bScaled)
					{
						if (!bScalePlayed)
						{
							pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_OUT");
							bScalePlayed = true;
							pSelected.bScaled = false;
							pSelected.StartScale(mpCardStartPosition);
						}
					}
					else if (mfEnlargeTimer > 1f)
					{
						if (!bScalePlayed)
						{
							pSelected.transform.FindChild("Card_Equip").animation.Play("Equip_Scale_IN");
							mpCardStartPosition = pSelected.transform.position;
							bScalePlayed = true;
							pSelected.bScaled = true;
							pSelected.StartScale(mpCenterNode.position);
						}
					}
					else
					{
						mfEnlargeTimer += Time.deltaTime;
					}
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Release resets the hold, so the next press starts a fresh timer and can play an
			// animation again.
			mfEnlargeTimer = 0f;
			bScalePlayed = false;
			pSelected = null;
		}
	}

	/// <summary>
	/// Dispatches by the name of the collider under the pointer, so it relies on the button objects
	/// keeping these names.
	/// </summary>
	public override void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo;
		if (!Physics.Raycast(ray, out hitInfo, float.PositiveInfinity))
		{
			return;
		}
		string buttonName = hitInfo.collider.gameObject.name;
		if (buttonName == "Button_Clothing")
		{
			AlterCodes("C");
			return;
		}
		if (buttonName == "Button_Device")
		{
			AlterCodes("D");
			return;
		}
		if (buttonName == "Button_Gun")
		{
			AlterCodes("G");
			return;
		}
		if (buttonName == "Button_Heavy")
		{
			AlterCodes("W");
			return;
		}
		if (buttonName == "Button_HTH")
		{
			AlterCodes("H");
			return;
		}
		if (buttonName == "Button_Special")
		{
			AlterCodes("S");
			return;
		}
		if (buttonName == "Button_Cancel")
		{
			// Cancel leaves the picks in mlSelectedCards; only the shown cards are released.
			ReleaseCardData();
			CUIManager.SetActiveScreen("Game", 0.1f, 0.1f);
			return;
		}
		if (buttonName == "Button_Select")
		{
			// Replaces the catalogue view with the player's own picks.
			ReleaseCardData();
			AddOwnCardData();
			return;
		}
		if (buttonName == "Button_BuyReveal")
		{
			// Confirming runs RevealCards; cancelling does nothing further.
			CUIManager.ShowOverlay("Confirm", 0.05f);
			CConfirmOverlay pConfirm = CUIManager.GetOverlay("Confirm").GetComponent<CConfirmOverlay>();
			pConfirm.Text = CLocalisationManager.GetText("Reveal_Warning");
			pConfirm.ConfirmText = CLocalisationManager.GetText("Reveal_Yes");
			pConfirm.CancelText = CLocalisationManager.GetText("Reveal_No");
			pConfirm.Confirm = RevealCards;
			pConfirm.Cancel = null;
			return;
		}
		if (buttonName == "Button_Continue")
		{
			// In single-pick mode, the first and only pick becomes the current equipment.
			CUIManager.SetActiveScreen("Game", 0.1f, 0.1f);
			ReleaseCardData();
			if (!mbPointBased)
			{
				CGameManager.SetCurrentEquipment(new WeaponInfo(mlSelectedCards[0]));
			}
			if (mbAlterScreenState)
			{
				CGameManager.mpGame.GameState = meExitState;
			}
			return;
		}
		// Right arrow: slot 0 slides off to node 0 and is handed to BufferCard, slot 1 moves into
		// slot 0 at node 1, and a new card enters from node 3 and slides to node 2 in slot 1. For
		// example, with 5 cards and mnIndex 3, mnIndex becomes 4 and the new card is index 0.
		if (buttonName == "Button_ArrowRight")
		{
			for (int i = 0; i < mpCards.Length; i++)
			{
				GameObject pCard = mpCards[i];
				if (i > 0)
				{
					mpCards[i - 1] = pCard;
					pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, false, null);
				}
				else
				{
					pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i].localPosition, true, BufferCard);
				}
			}
			mnIndex++;
			if (mnIndex >= mlEquipmentCards.Count)
			{
				mnIndex = 0;
			}
			int nNextIndex = mnIndex + 1;
			if (nNextIndex >= mlEquipmentCards.Count)
			{
				nNextIndex = 0;
			}
			CreateCard(nNextIndex, mpCards.Length - 1, mpNodes.Length - 1, mpNodes.Length - 2, false, false, CGameManager.mpGame.CardsRevealed);
		}
		else
		{
			// Any other collider name is ignored.
			if (buttonName != "Button_ArrowLeft")
			{
				return;
			}
			// The left arrow mirrors this. The loop runs from the last slot, so slot 1 is sent out
			// to node 3 before slot 0 overwrites it at node 2. The new card enters at node 0 and
			// slides to node 1. For example, mnIndex 0 with 5 cards wraps to 4.
			for (int i = mpCards.Length - 1; i >= 0; i--)
			{
				GameObject pCard = mpCards[i];
				if (i < mpCards.Length - 1)
				{
					mpCards[i + 1] = pCard;
					pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, false, null);
				}
				else
				{
					pCard.GetComponent<EquipmentCard>().StartMove(mpNodes[i + 2].localPosition, true, BufferCard);
				}
			}
			mnIndex--;
			if (mnIndex < 0)
			{
				mnIndex = mlEquipmentCards.Count - 1;
			}
			CreateCard(mnIndex, 0, 0, 1, false, false, CGameManager.mpGame.CardsRevealed);
		}
	}

	/// <summary>
	/// Shows the player's own picks, sorted with "S" first, then "W", then "G". Example: [S,W,X,G]
	/// becomes [S,W,G,X]: G is inserted after the special and the heavy placed before it.
	/// </summary>
	private void AddOwnCardData()
	{
		int nPlaced = 0;
		StatsEquipmentBase pEquipment = mlSelectedCards.Find((StatsEquipmentBase e) => e.Code == "S");
		if (pEquipment != null)
		{
			mlSelectedCards.Remove(pEquipment);
			mlSelectedCards.Insert(nPlaced++, pEquipment);
		}
		pEquipment = mlSelectedCards.Find((StatsEquipmentBase e) => e.Code == "W");
		if (pEquipment != null)
		{
			mlSelectedCards.Remove(pEquipment);
			// The heavy goes after the special, if there is one.
			mlSelectedCards.Insert(nPlaced++, pEquipment);
		}
		pEquipment = mlSelectedCards.Find((StatsEquipmentBase e) => e.Code == "G");
		if (pEquipment != null)
		{
			mlSelectedCards.Remove(pEquipment);
			// The gun goes after the special and the heavy placed before it.
			mlSelectedCards.Insert(nPlaced, pEquipment);
		}
		// The carousel now shows the sorted picks; with 0 or 1 picks the arrows are hidden, as in
		// AddCardData.
		mlEquipmentCards.Clear();
		foreach (StatsEquipmentBase pSelectedCard in mlSelectedCards)
		{
			mlEquipmentCards.Add(pSelectedCard);
		}
		if (mlEquipmentCards.Count == 0)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
			return;
		}
		if (mlEquipmentCards.Count == 1)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
			CreateSingleCard(CGameManager.mpGame.CardsRevealed);
			return;
		}
		mnIndex = 0;
		mpLeftArrow.SetActive(true);
		mpRightArrow.SetActive(true);
		for (int i = 1; i < mpNodes.Length - 1; i++)
		{
			CreateCard(mnIndex + i - 1, i - 1, i, -1, false, false, CGameManager.mpGame.CardsRevealed);
		}
	}

	/// <summary>
	/// Rebuilds mlEquipmentCards from the whole catalogue. It leaves out items owned by name,
	/// destroyed items, the medi-kit, new cards unless mbNewEquipmentCards is set, and any code not
	/// allowed.
	/// </summary>
	private void AddCardData()
	{
		// Names act as the key, so any item sharing a name with an owned or destroyed one is
		// hidden too.
		IDictionary<string, bool> owned = new Dictionary<string, bool>();
		CGameManager.mpGame.Equipment.ForEach(delegate(WeaponInfo weapon)
		{
			owned[weapon.mpEquipment.Name] = true;
		});
		CGameManager.mpGame.mpPlayer.mpDestroyedEquipment.ForEach(delegate(string destroyedName)
		{
			owned[destroyedName] = true;
		});
		owned["Item_MediKit_Name"] = true;
		var allEquipment = CStatsManager.GetAllEquipment;
		mlEquipmentCards.Clear();
		for (int i = 0; i < allEquipment.Count; i++)
		{
			var equip = allEquipment[i];
			if (owned.ContainsKey(equip.Name) && owned[equip.Name])
			{
				continue;
			}
			if (!CGameManager.mpGame.mpPlayer.mbNewEquipmentCards && equip.New)
			{
				continue;
			}
			if (mlAllowedCodes.Find((string c) => c == equip.Code) != null)
			{
				mlEquipmentCards.Add(equip);
			}
		}
		// With 0 cards nothing is shown; with 1 card it is centered and the arrows are hidden;
		// otherwise both slots are filled starting from index 0.
		if (mlEquipmentCards.Count == 0)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
			return;
		}
		if (mlEquipmentCards.Count == 1)
		{
			mpLeftArrow.SetActive(false);
			mpRightArrow.SetActive(false);
			CreateSingleCard(CGameManager.mpGame.CardsRevealed);
			return;
		}
		// The order is shuffled only while the cards are not revealed.
		if (!CGameManager.mpGame.CardsRevealed)
		{
			ShuffleCards(ref mlEquipmentCards);
		}
		mnIndex = 0;
		mpLeftArrow.SetActive(true);
		mpRightArrow.SetActive(true);
		for (int j = 1; j < mpNodes.Length - 1; j++)
		{
			CreateCard(mnIndex + j - 1, j - 1, j, -1, false, false, CGameManager.mpGame.CardsRevealed);
		}
	}

	/// <summary>
	/// Returns false and changes nothing when toggles are locked and the update is not forced.
	/// Otherwise it shows only the given code: ReleaseCardData runs first, then AddCardData fills
	/// mpCards again.
	/// </summary>
	private bool AlterCodes(string code, bool forceUpdate = false)
	{
		if (!forceUpdate && mbLockToggle)
		{
			return false;
		}
		mlAllowedCodes.Clear();
		mlAllowedCodes.Add(code);
		ReleaseCardData();
		AddCardData();
		return true;
	}

	/// <summary>
	/// Takes effect once per game; later calls do nothing. It spends 2 points, updates the label,
	/// hides the reveal button and flips each shown card.
	/// </summary>
	public void RevealCards()
	{
		if (!CGameManager.mpGame.CardsRevealed)
		{
			CGameManager.mpGame.EquipmentPoints -= 2;
			CGameManager.mpGame.CardsRevealed = true;
			string text = CLocalisationManager.GetText("EquipmentSelect_Points");
			text = text.Replace("%pointsRemaining", (CGameManager.mpGame.EquipmentPoints - mnSelectedCost).ToString());
			// Unlike SetTextItems, the item count here is the number of picks alone.
			mnTotal = mlSelectedCards.Count;
			text = text.Replace("%itemsRemaning", mnTotal.ToString());
			mpTextPoints.text = text;
			mpReveal.SetActive(false);
			foreach (GameObject pCard in mpCurrentCards)
			{
				pCard.GetComponent<EquipmentCard>().FlipCard();
			}
		}
	}

	/// <summary>
	/// Sums the cost of each pick's type, looked up by its code; an empty list costs 0.
	/// </summary>
	public int CalculateCost()
	{
		int nCost = 0;
		foreach (StatsEquipmentBase pItem in mlSelectedCards)
		{
			nCost += CStatsManager.GetEquipmentTypeFromCode(pItem.Code).Cost;
		}
		return nCost;
	}

	/// <summary>
	/// Point mode shows the remaining points and this session's picks; single-pick mode shows
	/// mnTotal.
	/// </summary>
	private void SetTextItems()
	{
		if (mbPointBased)
		{
			string text = CLocalisationManager.GetText("EquipmentSelect_Points");
			text = text.Replace("%pointsRemaining", (CGameManager.mpGame.EquipmentPoints - mnSelectedCost).ToString());
			// In point mode the label shows how many items are picked in this session; mnTotal
			// adds the owned items to them for the 13-item limit.
			mnTotal = CGameManager.mpGame.Equipment.Count + mlSelectedCards.Count;
			text = text.Replace("%itemsRemaning", mlSelectedCards.Count.ToString());
			mpTextPoints.text = text;
		}
		else
		{
			string text = CLocalisationManager.GetText("EquipmentSelect_PointsDump");
			text = text.Replace("%itemsRemaning", mnTotal.ToString());
			mpTextPoints.text = text;
		}
	}

	private void SetTextInfo()
	{
		if (mbPointBased)
		{
			mpTextInfo.text = CLocalisationManager.GetText("EquipmentSelect_PointsInformation");
		}
		else
		{
			mpTextInfo.text = CLocalisationManager.GetText("EquipmentSelect_Dump");
		}
	}

	/// <summary>
	/// Draws a random remaining card and appends it until none are left, giving a new order of the
	/// same cards; null or empty lists are left alone.
	/// </summary>
	private void ShuffleCards(ref List<StatsEquipmentBase> cardList)
	{
		if (cardList == null || cardList.Count == 0)
		{
			return;
		}
		List<StatsEquipmentBase> lRemaining = new List<StatsEquipmentBase>();
		lRemaining.AddRange(cardList);
		cardList.Clear();
		while (lRemaining.Count > 0)
		{
			StatsEquipmentBase pPicked = lRemaining[NGUITools.RandomRange(0, lRemaining.Count - 1)];
			cardList.Add(pPicked);
			lRemaining.Remove(pPicked);
		}
	}

	/// <summary>
	/// Maps 0 to "A" through 25 to "Z".
	/// </summary>
	private void CreateCardLetters()
	{
		mCardLetter.Add(0, "A");
		mCardLetter.Add(1, "B");
		mCardLetter.Add(2, "C");
		mCardLetter.Add(3, "D");
		mCardLetter.Add(4, "E");
		mCardLetter.Add(5, "F");
		mCardLetter.Add(6, "G");
		mCardLetter.Add(7, "H");
		mCardLetter.Add(8, "I");
		mCardLetter.Add(9, "J");
		mCardLetter.Add(10, "K");
		mCardLetter.Add(11, "L");
		mCardLetter.Add(12, "M");
		mCardLetter.Add(13, "N");
		mCardLetter.Add(14, "O");
		mCardLetter.Add(15, "P");
		mCardLetter.Add(16, "Q");
		mCardLetter.Add(17, "R");
		mCardLetter.Add(18, "S");
		mCardLetter.Add(19, "T");
		mCardLetter.Add(20, "U");
		mCardLetter.Add(21, "V");
		mCardLetter.Add(22, "W");
		mCardLetter.Add(23, "X");
		mCardLetter.Add(24, "Y");
		mCardLetter.Add(25, "Z");
	}
}
