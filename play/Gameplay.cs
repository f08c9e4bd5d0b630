// The scene's gameplay controllers and their card prefab, and the table as the start program reads it:
// typed slots to cards, and the pyramid, deck and drawn cards printed.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CardGameFramework;
using UnityEngine;

static class Gameplay
{
    static GameObject cardPrefab;

    /// <summary>A controller: the rules, the layout, the deck and drawn-card holders; inactive until its mode is played.</summary>
    public static GameObject Build(string name, bool tutorial)
    {
        if (cardPrefab == null)
            cardPrefab = Host.RegisterPrefab("Card", () => Card("Card"));
        var controller = Scene.Obj(name);
        var layout = controller.AddComponent<CardGameLayout>();
        // The empty deck spot: a card with no card, so that a hint on it blinks like one.
        layout.DeckHolder = Card("DeckHolder").transform;
        layout.DeckHolder.SetParent(controller.transform);
        layout.DeckHolder.position = new Vector3(-2.6f, -3.2f, 0);
        layout.DrawnCardHolder = Scene.Obj("DrawnCardHolder", controller.transform).transform;
        layout.DrawnCardHolder.position = new Vector3(-1.2f, -3.2f, 0);
        var logic = controller.AddComponent<ClassicSolitaireLogic>();
        logic.cardPrefab = cardPrefab;
        logic.isTutorial = tutorial;
        controller.SetActive(false);
        return controller;
    }

    /// <summary>The card prefab: its back and face with renderers, a glow, an animator and a collider.</summary>
    static GameObject Card(string name)
    {
        var card = new GameObject(name);
        var back = new GameObject("Back");
        back.AddComponent<Renderer>();
        back.transform.SetParent(card.transform);
        var face = new GameObject("Face");
        face.AddComponent<Renderer>();
        face.transform.SetParent(card.transform);
        var glow = new GameObject("Glow");
        glow.transform.SetParent(card.transform);
        glow.SetActive(false);
        card.AddComponent<Animator>();
        card.AddComponent<BoxCollider>().size = new Vector3(1, 1.4f, 0.01f);
        var behaviour = card.AddComponent<PyramidCardBehaviour>();
        behaviour.GlowObject = glow;
        behaviour.activeMat = new Material("CardBack");
        behaviour.activeFaceMat = new Material("CardFace");
        behaviour.inactiveMat = new Material("CardBackDimmed");
        behaviour.inactiveFaceMat = new Material("CardFaceDimmed");
        return card;
    }
}

/// <summary>The table of the controller in play, as the start program reads and taps it.</summary>
static class Table
{
    static CardGamelogic Logic { get { return Object.FindObjectOfType<CardGamelogic>(); } }

    /// <summary>A pyramid slot's card, "drawn" (the top drawn card) or, to tap, "deck" (its top card or the empty deck spot).</summary>
    public static CardBehaviour Card(string where, bool tap)
    {
        var logic = Logic;
        if (!logic)
            return null;
        if (where == "drawn")
            return logic.DrawnCards.LastOrDefault();
        if (where == "deck" && tap)
            return logic.CardsOnDeck.Count > 0 ? logic.CardsOnDeck[0] : logic.cardGameLayout.DeckHolder.GetComponent<CardBehaviour>();
        return int.TryParse(where, out int slot) ? logic.CardsOnTable.FirstOrDefault(c => c.CardSlot == slot) : null;
    }

    static readonly List<string> hinted = new List<string>();
    static readonly HashSet<string> glowed = new HashSet<string>(), dark = new HashSet<string>();

    /// <summary>Notes the cards that blink (their glow goes on and off) while a hint runs, to print once the frames have run.</summary>
    public static void Watch()
    {
        var logic = Logic;
        if (!logic || !logic.disableCardMotion)
            return;
        foreach (var card in logic.CardsOnTable.Concat(logic.CardsOnDeck).Concat(logic.DrawnCards).Append(logic.cardGameLayout.DeckHolder.GetComponent<CardBehaviour>()))
        {
            string name = card.GetCard() == null ? "empty deck" : card.myCardList == logic.CardsOnDeck ? "deck" : card.CardSlot >= 0 ? card.CardSlot + ":" + card.GetCard() : card.GetCard().ToString();
            if (card is PyramidCardBehaviour pyramid && (pyramid.GlowObject.activeSelf ? glowed : dark).Add(name)
                && glowed.Contains(name) && dark.Contains(name))
                hinted.Add(name);
        }
    }

    /// <summary>The pyramid row by row (slot:code, * when free, + when selected), the deck's count and the drawn cards, top last.</summary>
    public static void Print(StringBuilder text)
    {
        if (hinted.Count > 0)
            text.Append("Hint: " + string.Join(" ", hinted) + "\n");
        hinted.Clear();
        glowed.Clear();
        dark.Clear();
        var logic = Logic;
        if (!logic || !logic.isFinishDealCard)
            return;
        for (int row = 0, slot = 0; row < 7; row++)
        {
            text.Append(new string(' ', (6 - row) * 4));
            for (int i = 0; i <= row; i++, slot++)
            {
                var card = logic.CardsOnTable.FirstOrDefault(c => c.CardSlot == slot);
                text.Append(card == null ? string.Format("{0,2}:     ", slot)
                    : string.Format("{0,2}:{1,-3}{2} ", slot, card.GetCard(), Mark(card)));
            }
            text.Append('\n');
        }
        text.AppendFormat("Deck: {0} | Drawn: {1}\n", logic.CardsOnDeck.Count, string.Join(" ", logic.DrawnCards.Select(c => c.GetCard() + Mark(c).Trim())));
    }

    static string Mark(CardBehaviour card)
    {
        return ((PyramidCardBehaviour)card).GlowObject.activeSelf ? "+" : card.gameLogic.IsCardCanMove(card) ? "*" : " ";
    }
}
