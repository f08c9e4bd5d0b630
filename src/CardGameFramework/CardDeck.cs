/*
 * Holds a list of Card values as a deck. Static factories build one or two 52-card sets, shuffled
 * or sorted, and instance methods draw from the end, pick or remove specific cards, and append
 * cards or other decks. Count logs and reports 0 for an empty or null list, and ShuffleDeck,
 * DrawCard, GetCard(int) and RemoveCards use it to do nothing on an empty deck.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace CardGameFramework
{
	public class CardDeck
    {
		public List<Card> cards;

		public CardDeck ()
		{
			cards = new List<Card> ();
		}

		public int Count
		{
			get
			{
				if(cards==null)
				{
					Utilities.DebugLogError("List of cards hasn't been initialized");
					return 0;
				}
				if(cards.Count==0)
				{
					Utilities.DebugLogWarning("empty deck");
					return 0;
				}
				return cards.Count;
			}
		}

		public static CardDeck GenerateRegularCardDeck()
		{
            CardDeck newDeck = new CardDeck();
            newDeck.GenerateCardDeck();
            newDeck.ShuffleDeck();
            return newDeck;
		}

        public static CardDeck GenerateSortedCardDeck()
        {
            CardDeck newDeck = new CardDeck();
            newDeck.GenerateCardDeck();
            return newDeck;
        }

        /// <summary>
        /// Builds 104 cards: the second pass is told not to reset, so it appends a second set of 52
        /// before the shuffle.
        /// </summary>
        public static CardDeck GenerateDoubleCardDeck()
		{
            CardDeck grabbedDeck = new CardDeck();
            grabbedDeck.GenerateCardDeck();
            grabbedDeck.GenerateCardDeck(false);
            grabbedDeck.ShuffleDeck();
            return grabbedDeck;

		}

        public Card GetCard(CardType type, int cardValue)
        {
            // Takes the first card matching suit and value out of the deck. If none matches, Find
            // yields null, nothing is removed and null is returned.
            Card card = cards.Find((match) => { return match.GetCardSuit() == type && match.GetCardIntValue() == cardValue; });
            cards.Remove(card);
            return card;
        }

		/// <summary>
		/// Adds 52 cards in value order, with four suits per value: Club 1, Diamond 1, Heart 1,
		/// Spades 1, Club 2, and so on. resetCards false appends instead of replacing.
		/// </summary>
		private void GenerateCardDeck(bool resetCards = true)
		{
			if (resetCards) {
				cards = new List<Card> ();
			}
			for (int i = 1; i <= 13; i++) {
				cards.Add (new Card (CardType.Club, i));
				cards.Add (new Card (CardType.Diamond, i));
				cards.Add (new Card (CardType.Heart, i));
				cards.Add (new Card (CardType.Spades, i));
			}
		}

        /// <summary>
        /// Appends 13 cards per suit per deck without clearing: 2 suits and 4 decks add 104 cards.
        /// </summary>
        public void GenerateCertainSuitsDeck(CardType[] selectedSuits, int numberOfDeck = 1)
        {
            for (int d = 0; d < numberOfDeck; d++)
            {
                for (int s = 0; s < selectedSuits.Length; s++)
                {
                    for (int i = 1; i <= 13; i++)
                    {
                        cards.Add(new Card(selectedSuits[s], i));
                    }
                }
            }
        }

        public void ShuffleDeck()
		{
			if (Count == 0) {
				return;
			}
			int cardCount = cards.Count;
			// Swaps each position with a random index chosen from the whole deck; Random.Range
			// with ints excludes the upper bound.
			for (int i = 0; i < cardCount; i++) {
				int randomIndex = UnityEngine.Random.Range (0, cardCount);
				Card swap = cards [i];
				cards [i] = cards [randomIndex];
				cards [randomIndex] = swap;
			}
		}

		public Card DrawCard()
		{
			if (Count==0) {
				return null;
			}
			// Draws from the end of the list, so the last card added is the first drawn.
			Card drawnCard = cards [cards.Count - 1];
			cards.Remove (drawnCard);
			return drawnCard;
		}

		public Card GetCard(int index)
		{
			if (Count == 0) {
				return null;
			}
			return cards [index];
		}

		public void RemoveCards(int index, int count)
		{
			if (Count == 0) {
				return;
			}
			// A bad index or count is logged instead of thrown, and the deck is left unchanged.
			try
			{
			   cards.RemoveRange(index, count);
			}
			catch (Exception e)
			{
			   Utilities.DebugLogError(e.ToString());
			}
		}
        /// <summary>
        /// adds the entire deck to this decks cards
        /// </summary>
        public void AddDeck(CardDeck deckToAdd)
        {
            // Adds the same Card objects, so both decks then share those references.
            foreach (Card cardToAdd in deckToAdd.cards)
            {
                cards.Add(cardToAdd);
            }
        }

        public void AddCard(Card cardToAdd)
        {
            cards.Add(cardToAdd);
        }

        public void DebugRemainingCards()
        {
            foreach (Card card in cards)
            {
                Utilities.DebugLog(card.ToString());
            }
        }
    }

}
