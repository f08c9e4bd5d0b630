using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// The card game of one gameplay controller as the cards and the UI see it: the cards on the
    /// table, on the deck, drawn and on the pile, the moves between them and their record for undo,
    /// the hint sequence and the hint and undo counts. The rules of a game are in the class that
    /// derives from it.
    /// </summary>
    public abstract class CardGamelogic : MonoBehaviour
    {
        public const int HINT_COUNT = 3;
        public const int UNDO_COUNT = 3;
        // The longest time a move's animations take, in seconds.
        const float MOVE_DURATION = 0.3f;
        const float HINT_DURATION = 1.5f;

        public static int CardsPerDraw = 1;
        public static bool UnLimitHint;
        public static int UndoCount = UNDO_COUNT;
        static int m_hintCount = -1;

        public static event Action<CardGamelogic> CardMovedToPileEvent;
        public static event Action<CardGamelogic> InValidMoveEvent;
        public static event Action<CardGamelogic> FinishDealCardsEvent;
        public static event Action<CardGamelogic> RestartGameEvent;
        public static event Action OnTutorialFinishEvent;
        public static event Action<int> IncreasementHintCounterEvent;

        public bool isTutorial;
        [HideInInspector]
        public CardGameLayout cardGameLayout;
        [HideInInspector]
        public List<CardBehaviour> CardsOnTable = new List<CardBehaviour>();
        // CardsOnDeck[0] is the deck's top card, the next one drawn.
        [HideInInspector]
        public List<CardBehaviour> CardsOnDeck = new List<CardBehaviour>();
        // The last drawn card is the only one that can be played.
        [HideInInspector]
        public List<CardBehaviour> DrawnCards = new List<CardBehaviour>();
        [HideInInspector]
        public bool isFinishDealCard;
        [HideInInspector]
        public bool isCardMoving;
        [HideInInspector]
        public bool disableCardMotion;

        List<CardBehaviour> CardsOnPile = new List<CardBehaviour>();
        // The order of the current deal, kept for RestartGame; null until the next deal shuffles.
        protected CardDeck m_deck;
        protected CardBehaviour selectedCard;
        protected SolitaireHintLogic hintLogic;
        List<CardMove> moves = new List<CardMove>();

        /// <summary>
        /// Starts from the saved count when there is one, else from HINT_COUNT. Each change raises
        /// IncreasementHintCounterEvent; while UnLimitHint is true the count never goes down.
        /// </summary>
        public static int HintCount
        {
            get
            {
                if (m_hintCount == -1)
                {
                    m_hintCount = PlayerStateController.HasSavedData ? PlayerStateController.m_CardGameData.HintCount : HINT_COUNT;
                }
                return m_hintCount;
            }
            set
            {
                if (UnLimitHint && value < HintCount)
                {
                    return;
                }
                m_hintCount = value;
                if (IncreasementHintCounterEvent != null)
                {
                    IncreasementHintCounterEvent(m_hintCount);
                }
            }
        }

        /// <summary>
        /// The empty deck spot is the CardBehaviour without a card on DeckHolder; its tap reaches
        /// OnTapCard as the recycle.
        /// </summary>
        protected virtual void Awake()
        {
            cardGameLayout = GetComponent<CardGameLayout>();
            cardGameLayout.DeckHolder.GetComponent<CardBehaviour>().gameLogic = this;
        }

        void OnEnable()
        {
            if (CardsOnTable.Count + CardsOnDeck.Count + DrawnCards.Count + CardsOnPile.Count == 0)
            {
                DealCards();
            }
        }

        public abstract void DealCards();

        public abstract bool IsCardCanMove(CardBehaviour card);

        public abstract void OnTapCard(CardBehaviour card);

        public abstract void OnBeginDragCard(CardBehaviour card);

        public abstract void OnEndDragCard(CardBehaviour card);

        protected abstract bool IsGameLost();

        public CardGameLayout GetGameLayout()
        {
            return cardGameLayout;
        }

        /// <summary>
        /// Slot -1, the drawn pile, gives DrawnCardHolder's position.
        /// </summary>
        public Vector3 GetSlotPosition(int slot)
        {
            if (slot == -1)
            {
                return cardGameLayout.DrawnCardHolder.position;
            }
            return cardGameLayout.GetSlotPosition(slot);
        }

        /// <summary>
        /// The empty deck spot takes taps only while the deck is empty; otherwise the deck's top
        /// card does, and a tap on any other deck card is refused as blocked.
        /// </summary>
        public void UpdateDeckView(bool deckIsEmpty)
        {
            cardGameLayout.DeckHolder.GetComponent<Collider>().enabled = deckIsEmpty;
            for (int i = 0; i < CardsOnDeck.Count; i++)
            {
                CardsOnDeck[i].GetComponent<Collider>().enabled = true;
                CardsOnDeck[i].Interactable = i == 0;
            }
        }

        /// <summary>
        /// The next DealCards shuffles a new deck.
        /// </summary>
        public void NewGame()
        {
            m_deck = null;
            ClearTable();
        }

        /// <summary>
        /// The next DealCards deals the same order again.
        /// </summary>
        public void RestartGame()
        {
            ClearTable();
        }

        void ClearTable()
        {
            StopAllCoroutines();
            foreach (CardBehaviour card in CardsOnTable.Concat(CardsOnDeck).Concat(DrawnCards).Concat(CardsOnPile))
            {
                Destroy(card.gameObject);
            }
            CardsOnTable.Clear();
            CardsOnDeck.Clear();
            DrawnCards.Clear();
            CardsOnPile.Clear();
            moves.Clear();
            selectedCard = null;
            isFinishDealCard = false;
            isCardMoving = false;
            disableCardMotion = false;
            if (RestartGameEvent != null)
            {
                RestartGameEvent(this);
            }
        }

        protected void FinishDeal()
        {
            isFinishDealCard = true;
            UpdateDeckView(CardsOnDeck.Count == 0);
            if (FinishDealCardsEvent != null)
            {
                FinishDealCardsEvent(this);
            }
            CheckGameEnd();
        }

        protected void Unselect()
        {
            if (selectedCard != null)
            {
                selectedCard.UnSelected();
                selectedCard = null;
            }
        }

        protected void InvalidMove(CardBehaviour card, int trigger)
        {
            Unselect();
            if (InValidMoveEvent != null)
            {
                InValidMoveEvent(this);
            }
            card.PlayInvalidAnimation(trigger);
        }

        /// <summary>
        /// Each card unblocks the cards it covered and flies to the pile, where it takes no more
        /// input.
        /// </summary>
        protected void MoveCardsToPile(params CardBehaviour[] cards)
        {
            CardMove move = RecordMove();
            foreach (CardBehaviour card in cards)
            {
                Vector3 position = card.CardSlot == -1 ? GetDrawnCardPosition(card.GetCurrentIndexInMyCardList()) : GetSlotPosition(card.CardSlot);
                MoveCardToList(move, card, CardsOnPile, position);
                card.MoveToPile(MOVE_DURATION);
                card.Interactable = false;
                Vector3 pilePosition = cardGameLayout.PilePosition - new Vector3(0, 0, CardsOnPile.Count * 0.0025f);
                card.StartCoroutine(card.MoveCardCoroutine(pilePosition, MOVE_DURATION, disableColliderAfterMove: true));
                if (CardMovedToPileEvent != null)
                {
                    CardMovedToPileEvent(this);
                }
            }
            StartCoroutine(FinishMove());
        }

        /// <summary>
        /// Draws CardsPerDraw cards, or fewer if fewer are left, face up onto the drawn pile.
        /// </summary>
        protected void DrawCards()
        {
            CardMove move = RecordMove();
            int count = Math.Min(CardsPerDraw, CardsOnDeck.Count);
            for (int i = 0; i < count; i++)
            {
                MoveCardToList(move, CardsOnDeck[0], DrawnCards, CardsOnDeck[0].transform.position);
            }
            for (int i = DrawnCards.Count - count; i < DrawnCards.Count; i++)
            {
                Vector3 offset = cardGameLayout.DrawnCardHolder.position - GetDrawnCardPosition(i);
                DrawnCards[i].StartCoroutine(DrawnCards[i].DrawnCardAnimation(cardGameLayout.DrawnCardHolder, 0, 0.5f, offset));
            }
            StartCoroutine(FinishMove());
        }

        /// <summary>
        /// Turns the drawn cards back into the deck, face down, in the order they were drawn.
        /// </summary>
        protected void RecycleDeck()
        {
            if (DrawnCards.Count == 0)
            {
                return;
            }
            CardMove move = RecordMove();
            while (DrawnCards.Count > 0)
            {
                MoveCardToList(move, DrawnCards[0], CardsOnDeck, DrawnCards[0].transform.position);
            }
            for (int i = 0; i < CardsOnDeck.Count; i++)
            {
                CardsOnDeck[i].StartCoroutine(CardsOnDeck[i].ReverseDrawnCardAnimation(cardGameLayout.DeckHolder, CardsOnDeck.Count - i, 0.5f));
            }
            StartCoroutine(FinishMove());
        }

        /// <summary>
        /// Counts the move; the CardMove keeps the score and moves from before it for undo.
        /// </summary>
        CardMove RecordMove()
        {
            Unselect();
            CardMove move = new CardMove();
            moves.Add(move);
            StatTrackingManager.PlayerMoves++;
            return move;
        }

        void MoveCardToList(CardMove move, CardBehaviour card, List<CardBehaviour> list, Vector3 position)
        {
            ValidMoveInfo info = new ValidMoveInfo(card, position);
            card.validMoveInfo.Add(info);
            move.MovedCards.Add(info);
            card.RemoveCardFromList(card.myCardList);
            card.AddCardToList(list);
        }

        /// <summary>
        /// Card input waits while the cards move; then the drawn pile and the deck are laid out
        /// again and the end of the game is checked.
        /// </summary>
        IEnumerator FinishMove()
        {
            isCardMoving = true;
            yield return new WaitForSeconds(MOVE_DURATION + 0.1f);
            LayoutDrawnCards();
            UpdateDeckView(CardsOnDeck.Count == 0);
            isCardMoving = false;
            CheckGameEnd();
        }

        void CheckGameEnd()
        {
            if (CardsOnTable.Count == 0)
            {
                if (isTutorial)
                {
                    if (OnTutorialFinishEvent != null)
                    {
                        OnTutorialFinishEvent();
                    }
                    UIManager.Instance.ChangeState(UIState.GAME_WIN_TUTORIAL);
                }
                else
                {
                    UIManager.Instance.ChangeState(UIState.GAME_WIN);
                }
            }
            else if (IsGameLost())
            {
                UIManager.Instance.ChangeState(UIState.GAME_LOSE);
            }
        }

        /// <summary>
        /// With three a draw the last three drawn cards fan out, the last one on top; the others
        /// lie under the first of the fan. Each card lies 0.0025 nearer the camera than the one
        /// before.
        /// </summary>
        Vector3 GetDrawnCardPosition(int index)
        {
            int indexInFan = CardsPerDraw == 3 ? Math.Max(0, index + 3 - DrawnCards.Count) : 0;
            return cardGameLayout.DrawnCardHolder.position - cardGameLayout.GetOffsetPositionFor3CardsDraw(indexInFan, index + 1);
        }

        /// <summary>
        /// Only the last drawn card plays; a tap on the others is refused as blocked.
        /// </summary>
        void LayoutDrawnCards()
        {
            for (int i = 0; i < DrawnCards.Count; i++)
            {
                DrawnCards[i].GetComponent<Collider>().enabled = true;
                DrawnCards[i].Interactable = i == DrawnCards.Count - 1;
                Vector3 position = GetDrawnCardPosition(i);
                if (DrawnCards[i].transform.position != position)
                {
                    DrawnCards[i].StartCoroutine(DrawnCards[i].MoveCardCoroutine(position, 0.15f, raiseUp: false));
                }
            }
        }

        /// <summary>
        /// Undoes the last recorded move, card by card in reverse order, and puts the score and
        /// moves back as they were before it. Returns null when no move is recorded.
        /// </summary>
        public CardMove UndoLastMove()
        {
            if (moves.Count == 0)
            {
                return null;
            }
            CardMove move = moves[moves.Count - 1];
            moves.RemoveAt(moves.Count - 1);
            Unselect();
            StatTrackingManager.PlayerScore = move.PlayerScore;
            StatTrackingManager.PlayerMoves = move.PlayerMoves;
            for (int i = move.MovedCards.Count - 1; i >= 0; i--)
            {
                CardBehaviour card = move.MovedCards[i].card;
                card.Undo(card.validMoveInfo);
            }
            StartCoroutine(FinishMove());
            return move;
        }

        /// <summary>
        /// Puts the card back where the last entry of its own move list says it came from: a drawn
        /// card onto the deck face down, a recycled card into the drawn pile face up, a card from
        /// the pile into its slot or the drawn pile, covering again the cards it covered.
        /// </summary>
        public void UndoValidMove(CardBehaviour card, List<ValidMoveInfo> info)
        {
            ValidMoveInfo lastMove = info[info.Count - 1];
            info.RemoveAt(info.Count - 1);
            List<CardBehaviour> currentList = card.myCardList;
            card.RemoveCardFromList(currentList);
            lastMove.cardList.Insert(lastMove.index, card);
            card.myCardList = lastMove.cardList;
            card.CardSlot = lastMove.slot;
            if (lastMove.cardList == CardsOnDeck)
            {
                card.StartCoroutine(card.ReverseDrawnCardAnimation(cardGameLayout.DeckHolder, CardsOnDeck.Count - lastMove.index, 0.5f));
            }
            else if (currentList == CardsOnDeck)
            {
                Vector3 offset = cardGameLayout.DrawnCardHolder.position - lastMove.position;
                card.StartCoroutine(card.DrawnCardAnimation(cardGameLayout.DrawnCardHolder, 0, 0.5f, offset));
            }
            else
            {
                card.Interactable = true;
                card.StartCoroutine(card.MoveCardCoroutine(lastMove.position, MOVE_DURATION));
                foreach (CardBehaviour blockedCard in lastMove.blockedCards)
                {
                    blockedCard.Block();
                }
            }
        }

        /// <summary>
        /// Runs the hint search and blinks the first hint's cards for a while, with card input
        /// off. With no hint it shows nothing.
        /// </summary>
        public IEnumerator ShowHintSequence()
        {
            hintLogic.GetPossibleHints();
            if (hintLogic.hints.Count == 0)
            {
                yield break;
            }
            disableCardMotion = true;
            List<PyramidCardBehaviour> cards = hintLogic.hints[0].CardsToHint.OfType<PyramidCardBehaviour>().ToList();
            foreach (PyramidCardBehaviour card in cards)
            {
                card.StartBlink();
            }
            yield return new WaitForSeconds(HINT_DURATION);
            foreach (PyramidCardBehaviour card in cards)
            {
                card.UnSelected();
            }
            disableCardMotion = false;
        }
    }
}
