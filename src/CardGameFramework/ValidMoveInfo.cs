using System.Collections.Generic;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// Where one card of a move came from: its list and index there, its slot and position, and
    /// the cards it covered, so that an undo can put it back as it was.
    /// </summary>
    public class ValidMoveInfo
    {
        public CardBehaviour card;
        public List<CardBehaviour> cardList;
        public int index;
        public int slot;
        public Vector3 position;
        public List<CardBehaviour> blockedCards;

        public ValidMoveInfo(CardBehaviour card, Vector3 position)
        {
            this.card = card;
            this.cardList = card.myCardList;
            this.index = card.GetCurrentIndexInMyCardList();
            this.slot = card.CardSlot;
            this.position = position;
            this.blockedCards = new List<CardBehaviour>(card.BlockedCards);
        }
    }
}
