using UnityEngine;
using CardGameFramework;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the hint list for one game logic instance. The list is created empty in the constructor.
/// </summary>
public class SolitaireHintLogic
{
    private ClassicSolitaireLogic m_gamelogic;
    public List<HintData> hints;

    public SolitaireHintLogic(ClassicSolitaireLogic gameLogic)
    {
        this.m_gamelogic = gameLogic;
        this.hints = new List<HintData>();
    }

    /// <summary>
    /// Searches the logic's CardsOnTable (with the top drawn card that HintController adds): each
    /// free king, then each free pair summing to 13. With none of those, one hint on the deck while
    /// the deck or the drawn pile has cards: its top card, or the empty deck spot.
    /// </summary>
    public void GetPossibleHints()
    {
        hints.Clear();
        List<CardBehaviour> freeCards = m_gamelogic.CardsOnTable.FindAll(m_gamelogic.IsCardCanMove);
        foreach (CardBehaviour card in freeCards.Where(c => c.GetCard().GetCardIntValue() == 13))
        {
            hints.Add(new HintData(HintType.King, new List<CardBehaviour> { card }));
        }
        for (int i = 0; i < freeCards.Count; i++)
        {
            for (int j = i + 1; j < freeCards.Count; j++)
            {
                if (freeCards[i].IsValidMove(freeCards[j].GetCard()))
                {
                    hints.Add(new HintData(HintType.Pair, new List<CardBehaviour> { freeCards[i], freeCards[j] }));
                }
            }
        }
        if (hints.Count == 0 && (m_gamelogic.CardsOnDeck.Count > 0 || m_gamelogic.DrawnCards.Count > 0))
        {
            CardBehaviour deckCard = m_gamelogic.CardsOnDeck.Count > 0 ? m_gamelogic.CardsOnDeck[0] : m_gamelogic.cardGameLayout.DeckHolder.GetComponent<CardBehaviour>();
            hints.Add(new HintData(HintType.Deck, new List<CardBehaviour> { deckCard }));
        }
    }

}


/// <summary>
/// Keeps the list object passed in, so later changes the caller makes to it also show in the hint.
/// </summary>
public class HintData
{
    public HintType hintType;
    public List<CardBehaviour> CardsToHint;

    public HintData(HintType type, List<CardBehaviour> cardsToHint)
    {
        this.hintType = type;
        this.CardsToHint = cardsToHint;
    }
}

public enum HintType
{
    King,
    Pair,
    Deck
}
