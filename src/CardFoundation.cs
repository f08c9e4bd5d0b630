/*
 * Tracks the cards placed on one foundation and decides whether a card may go on next: values must
 * rise from 1 by one per card, and every card after the first must share the first card's suit.
 */
using CardGameFramework;
using UnityEngine;

using System.Collections.Generic;


[System.Serializable]
public class CardFoundation
{
    public List<CardBehaviour> CardsOnFoundation;
    public Transform FoundationTransform;

    public CardFoundation(CardType type, Transform holder)
    {
        this.FoundationTransform = holder;
        CardsOnFoundation = new List<CardBehaviour>();
    }

	/// <summary>
	/// An empty list asks for value 1, and three cards placed ask for 4.
	/// </summary>
	public int NextValidCardOnFoundation()
	{
		if( CardsOnFoundation == null )
		{
			return -1;
		}

		return CardsOnFoundation.Count + 1;
	}

	public bool ValidCardForFoundation( Card cardToCheck )
	{
		bool isValidCardValue = cardToCheck.GetCardIntValue() == NextValidCardOnFoundation();
		bool isSuitMatching = ( CardsOnFoundation.Count == 0 ? true : cardToCheck.GetCardSuitIntValue() == CardsOnFoundation[0].GetCard().GetCardSuitIntValue() );

		return isValidCardValue && isSuitMatching;
	}
}
