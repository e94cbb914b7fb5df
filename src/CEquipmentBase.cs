/*
 * Base for screens that show equipment cards, keeping a pool of card objects cloned from a prefab
 * loaded from Resources. Initialise builds three hidden cards up front. RecycleCard takes the
 * first pooled card, or clones a new one when the pool is empty. BufferCard resets a card and
 * moves it from the in-use list back into the pool, hidden.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class CEquipmentBase : CGameScreen 
{
	protected  Transform mpCenterNode;
	protected Transform[] mpNodes;
	protected GameObject[] mpCards;
	
	protected List<GameObject> mpBuffer;
	protected List<GameObject>mpCurrentCards;
	
	protected GameObject mpCardTemplate;
	
	public CEquipmentBase()
	{
		
	}
	
	public override void Initialise()
	{
		mpCardTemplate = Resources.Load("Prefabs/Cards/Card_Equip_Parent") as GameObject;
		
		mpBuffer = new List<GameObject>();
		mpCurrentCards = new List<GameObject>();
		
		mpBuffer.Add(NewCard());
		mpBuffer.Add(NewCard());
		mpBuffer.Add(NewCard());
		
		for (int i = 0; i < mpBuffer.Count; i++)
		{
			mpBuffer[i].SetActive(false);
		}
	}
	
	protected void ReleaseCardData()
	{
		// Each BufferCard call removes the first entry of mpCurrentCards, which is what ends this
		// loop.
		while(mpCurrentCards.Count > 0)
			BufferCard(mpCurrentCards[0].GetComponent<SelectionCard>());
		
		mpCurrentCards.Clear();	
	}
	
	protected GameObject NewCard()
	{
		GameObject pCard = UnityEngine.Object.Instantiate(mpCardTemplate) as GameObject;
		// Cards are parented under this screen's transform, so they follow its position and
		// hierarchy.
		pCard.transform.parent = transform;
		
		return pCard;
	}
	
	protected GameObject RecycleCard()
	{
		GameObject pCard;
		
		if (mpBuffer.Count > 0)
        {
			pCard = mpBuffer[0];
			pCard.SetActive(true);
			mpBuffer.RemoveAt(0);
		} 
		else 
		{
			pCard = NewCard();
		}
		
		return pCard;
	}
	
	protected void BufferCard(SelectionCard card)
	{
		card.Reset();
		card.Destroy();
		
		mpCurrentCards.Remove(card.gameObject);
		mpBuffer.Add(card.gameObject);
		card.gameObject.SetActive(false);
	}
}
