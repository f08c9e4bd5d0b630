using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// The rules of Pyramid Solitaire: 28 cards dealt as a pyramid and 24 on the deck. A free card
    /// is a pyramid card that no card covers, or the top drawn card. A free king goes to the pile
    /// alone; two free cards whose values sum to 13 go together, by tapping one then the other or
    /// by dragging one onto the other.
    /// </summary>
    public class ClassicSolitaireLogic : CardGamelogic
    {
        const int PYRAMID_SIZE = 28;
        static readonly int TapCardTrigger = Animator.StringToHash("TapCard");
        static readonly int DragCardTrigger = Animator.StringToHash("DragCard");

        public GameObject cardPrefab;

        protected override void Awake()
        {
            base.Awake();
            hintLogic = new SolitaireHintLogic(this);
        }

        /// <summary>
        /// The tutorial deals the sorted deck, which can be won with either draw option.
        /// </summary>
        public override void DealCards()
        {
            if (m_deck == null)
            {
                m_deck = isTutorial ? CardDeck.GenerateSortedCardDeck() : CardDeck.GenerateRegularCardDeck();
            }
            StartCoroutine(DealCardsCoroutine());
        }

        /// <summary>
        /// All cards are made face down on the deck. The pyramid takes the first 28 drawn, slot by
        /// slot, each card covering the (up to) two above it; they fly to their slots one a frame
        /// and the covered ones then show inactive.
        /// </summary>
        IEnumerator DealCardsCoroutine()
        {
            CardDeck deck = new CardDeck();
            deck.AddDeck(m_deck);
            Vector3 deckPosition = cardGameLayout.DeckHolder.position;
            int row = 0;
            int indexInRow = 0;
            for (int slot = 0; slot < PYRAMID_SIZE; slot++)
            {
                CardBehaviour card = CreateCard(deck.DrawCard(), CardsOnTable, deckPosition - new Vector3(0, 0, 0.1f));
                card.CardSlot = slot;
                if (indexInRow > 0)
                {
                    card.AddBlockedCard(CardsOnTable[slot - row - 1]);
                }
                if (indexInRow < row)
                {
                    card.AddBlockedCard(CardsOnTable[slot - row]);
                }
                if (++indexInRow > row)
                {
                    row++;
                    indexInRow = 0;
                }
            }
            int deckSize = deck.cards.Count;
            for (int i = 0; i < deckSize; i++)
            {
                CreateCard(deck.DrawCard(), CardsOnDeck, deckPosition - new Vector3(0, 0, (deckSize - i) * 0.0025f));
            }

            Quaternion faceUp = Quaternion.AngleAxis(180, Vector3.up);
            Coroutine dealing = null;
            foreach (CardBehaviour card in CardsOnTable)
            {
                Vector3 slotPosition = GetSlotPosition(card.CardSlot);
                Vector3 flipPosition = Vector3.Lerp(card.transform.position, slotPosition, 0.3f);
                dealing = card.StartCoroutine(card.PlayDealingCardAnimation(slotPosition, flipPosition, faceUp, 0.1f, 0.2f));
                yield return null;
            }
            yield return dealing;
            foreach (CardBehaviour card in CardsOnTable)
            {
                if (card.numberOfBlockerCards > 0)
                {
                    card.SetCardInActive();
                }
            }
            FinishDeal();
        }

        CardBehaviour CreateCard(Card card, List<CardBehaviour> list, Vector3 position)
        {
            GameObject cardObject = (GameObject)Instantiate(cardPrefab, transform);
            cardObject.name = card.ToString();
            cardObject.transform.position = position;
            CardBehaviour cardBehaviour = cardObject.GetComponent<CardBehaviour>();
            cardBehaviour.AssignCard(card, this, list);
            list.Add(cardBehaviour);
            return cardBehaviour;
        }

        public override bool IsCardCanMove(CardBehaviour card)
        {
            if (card.myCardList == CardsOnTable)
            {
                return card.numberOfBlockerCards == 0;
            }
            return card == DrawnCards.LastOrDefault();
        }

        /// <summary>
        /// Only free cards, the deck's top card and the empty deck spot (the CardBehaviour without
        /// a card) take taps: CardBehaviour refuses the others. The spot's tap is the recycle.
        /// </summary>
        public override void OnTapCard(CardBehaviour card)
        {
            if (isCardMoving)
            {
                return;
            }
            if (card.GetCard() == null)
            {
                RecycleDeck();
            }
            else if (card.myCardList == CardsOnDeck)
            {
                DrawCards();
            }
            else if (card.GetCard().GetCardIntValue() == 13)
            {
                MoveCardsToPile(card);
            }
            else if (selectedCard == null)
            {
                selectedCard = card;
                card.Selected();
            }
            else if (selectedCard == card)
            {
                Unselect();
            }
            else if (card.IsValidMove(selectedCard.GetCard()))
            {
                MoveCardsToPile(selectedCard, card);
            }
            else
            {
                InvalidMove(card, TapCardTrigger);
            }
        }

        public override void OnBeginDragCard(CardBehaviour card)
        {
            Unselect();
        }

        /// <summary>
        /// The card pairs with the nearest free card it overlaps if their values sum to 13;
        /// otherwise it goes back.
        /// </summary>
        public override void OnEndDragCard(CardBehaviour card)
        {
            CardBehaviour target = CardsOnTable.Concat(DrawnCards).Where(c => c != card && IsCardCanMove(c) && card.IsCollide(c))
                .OrderBy(c => Vector2.Distance(c.transform.position, card.transform.position)).FirstOrDefault();
            if (target != null && card.IsValidMove(target.GetCard()))
            {
                MoveCardsToPile(card, target);
                return;
            }
            InvalidMove(card, DragCardTrigger);
            card.isInTransition = true;
            card.StartCoroutine(card.MoveBackToOriginalPosition());
        }

        /// <summary>
        /// Lost when no free pyramid card, deck card or drawn card is a king or sums to 13 with a
        /// free pyramid card: only those can ever meet.
        /// </summary>
        protected override bool IsGameLost()
        {
            List<CardBehaviour> freeCards = CardsOnTable.FindAll(IsCardCanMove);
            return !freeCards.Concat(CardsOnDeck).Concat(DrawnCards).Any(c => c.GetCard().GetCardIntValue() == 13 || freeCards.Any(f => c.IsValidMove(f.GetCard())));
        }
    }
}
