using UnityEngine;
using CardGameFramework;
using System.Collections.Generic;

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

    public void GetPossibleHints()
    {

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
