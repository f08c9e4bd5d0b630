/*
 * Rules tests for a pyramid solitaire game, run against one scene that is built once per process
 * and shared by every class in the "scene" collection, which xUnit runs one at a time. Dealer
 * builds the scene on first use. For each test it then puts a chosen layout into the logic's
 * private deck, deals, and lets the animations finish. Tests tap cards through the host's input,
 * then check the table, deck and drawn lists, the score and the raised events. The layouts pair
 * cards whose values add to 13, such as 10H with 3C and QH with AC, while a king goes alone.
 * CardTests uses only the card and deck types and needs no scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CardGameFramework;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's scene in this process, built once: each rules test deals chosen cards on the
/// tutorial controller and plays them through the engine's input, as the start program does.
/// </summary>
static class Dealer
{
    /// <summary>
    /// Logic of the one shared scene. It is null only before the first Deal, which builds the scene
    /// and finds it.
    /// </summary>
    static ClassicSolitaireLogic logic;

    /// <summary>The pyramid slot by slot, then the deck from its top, in codes such as KS, 10H, AC.</summary>
    public const string Layout = "AS 2S 3S 4S 5S 6S 7S 8S 9S 10S JS QS AH 2H 3H 4H 5H 6H 7H 8H 9H KS 10H 3C JH 2C QH AC "
        + "KH 4C 5C 6C 7C 8C 9C 10C JC QC KC AD 2D 3D 4D 5D 6D 7D 8D 9D 10D JD QD KD";

    /// <summary>
    /// The layout must hold 28 pyramid codes followed by the deck. CardsPerDraw is static, so every
    /// deal sets it, and the default brings it back to one draw per tap.
    /// </summary>
    public static ClassicSolitaireLogic Deal(string layout = Layout, int cardsPerDraw = 1)
    {
        if (logic == null)
        {
            // Gives this process its own new data directory, created before the scene is built.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "pyramid-rules-" + Guid.NewGuid());
            Directory.CreateDirectory(Application.persistentDataPath);
            Scene.Build();
            Host.Run(1);
            // Entering the tutorial state runs the game's start path, and two seconds of host time
            // let it create the logic object found next.
            UIManager.Instance.ChangeState(UIState.GAME_TUTORIAL);
            Host.Run(2);
            logic = UnityEngine.Object.FindObjectOfType<ClassicSolitaireLogic>();
        }
        CardGamelogic.CardsPerDraw = cardsPerDraw;
        var deck = new CardDeck();
        // The suit is the position of the last character in "CDHS", and the value is the position
        // of the rest in A..K, plus one. So "10H" gives suit 2 and value 10, and "AC" gives suit 0
        // and value 1. The list is reversed because the deck draws from its end, so the first code
        // is drawn first.
        deck.cards.AddRange(layout.Split(' ').Reverse().Select(code => new Card((CardType)"CDHS".IndexOf(code[code.Length - 1]),
            Array.IndexOf("A 2 3 4 5 6 7 8 9 10 J Q K".Split(' '), code.Substring(0, code.Length - 1)) + 1)));
        // m_deck is non-public and is set by reflection before RestartGame and DealCards, so the
        // deal takes its cards from this layout.
        typeof(CardGamelogic).GetField("m_deck", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(logic, deck);
        logic.RestartGame();
        logic.DealCards();
        // 1.5 seconds of host time let the deal animations finish before tests tap cards or read
        // positions.
        Host.Run(1.5f);
        return logic;
    }

    public static CardBehaviour Slot(int slot)
    {
        // Single throws when no table card, or more than one, holds the slot, so looking up a
        // removed card fails the test.
        return logic.CardsOnTable.Single(c => c.CardSlot == slot);
    }

    public static void Tap(CardBehaviour card)
    {
        // The tap must be accepted, and one second then lets the move and its animation finish.
        Assert.True(Host.Tap(card.gameObject));
        Host.Run(1);
    }

    public static string[] Free()
    {
        // Lists each table card the logic lets move as "slot:card", in CardsOnTable order.
        return logic.CardsOnTable.Where(logic.IsCardCanMove).Select(c => c.CardSlot + ":" + c.GetCard()).ToArray();
    }
}

[Collection("scene")]
public class PyramidTests
{
    [Fact]
    public void OnlyUncoveredCardsAreFreeAndACardStaysBlockedUntilBothCoveringCardsGo()
    {
        var logic = Dealer.Deal();
        // Slots 21 to 27 form the uncovered bottom row.
        Assert.Equal(new[] { "21:KS", "22:10H", "23:3C", "24:JH", "25:2C", "26:QH", "27:AC" }, Dealer.Free());
        Assert.All(logic.CardsOnTable.Where(c => c.CardSlot < 21), c => Assert.Equal(2, c.numberOfBlockerCards));
        // KS leaves alone as a king. Slot 15 lies under slots 21 and 22, so it drops to one
        // blocker and stays locked.
        Dealer.Tap(Dealer.Slot(21));
        Assert.Equal(1, Dealer.Slot(15).numberOfBlockerCards);
        Assert.False(Dealer.Slot(15).Interactable);
        // 10H and 3C (10 + 3) leave as a pair. This frees slot 15 (under 21 and 22) and slot 16
        // (under 22 and 23), while JH at 24 still covers slot 17.
        Dealer.Tap(Dealer.Slot(22));
        Dealer.Tap(Dealer.Slot(23));
        Assert.Equal(new[] { "15:4H", "16:5H", "24:JH", "25:2C", "26:QH", "27:AC" }, Dealer.Free());
        Assert.True(Dealer.Slot(15).Interactable);
        Assert.Equal(1, Dealer.Slot(17).numberOfBlockerCards);
        Assert.Equal(15, StatTrackingManager.PlayerScore);
    }

    [Fact]
    public void AnUnmatchedPairIsRefusedAndABlockedCardIsNotSelected()
    {
        var logic = Dealer.Deal();
        int invalid = 0;
        Action<CardGamelogic> count = _ => invalid++;
        CardGamelogic.InValidMoveEvent += count;
        // 4H at slot 15 is blocked, so its tap neither selects nor counts. 10H then JH (10 + 11)
        // is the one refused pair.
        Dealer.Tap(Dealer.Slot(15));
        Dealer.Tap(Dealer.Slot(22));
        Dealer.Tap(Dealer.Slot(24));
        CardGamelogic.InValidMoveEvent -= count;
        Assert.Equal(1, invalid);
        Assert.Equal(28, logic.CardsOnTable.Count);
        // After the refusal, a new pair tapped in either order still removes two cards, taking the
        // table from 28 to 26.
        Dealer.Tap(Dealer.Slot(23));
        Dealer.Tap(Dealer.Slot(22));
        Assert.Equal(26, logic.CardsOnTable.Count);
    }

    [Fact]
    public void OnlyTheTopDrawnCardPlays()
    {
        var logic = Dealer.Deal(cardsPerDraw: 3);
        // The first deck tap moves KH, 4C and 5C. 5C, last in the list, is the only playable one.
        Dealer.Tap(logic.CardsOnDeck[0]);
        Assert.Equal(new[] { "KH", "4C", "5C" }, logic.DrawnCards.Select(c => c.GetCard().ToString()));
        Assert.False(logic.IsCardCanMove(logic.DrawnCards[0]));
        Dealer.Tap(logic.DrawnCards[0]);
        Assert.Equal(3, logic.DrawnCards.Count);
        // Tapping 5C selects it and lights its glow, and the deck is left with 21 of its 24 cards.
        Dealer.Tap(logic.DrawnCards[2]);
        Assert.True(((PyramidCardBehaviour)logic.DrawnCards[2]).GlowObject.activeSelf);
        Assert.Equal(21, logic.CardsOnDeck.Count);
    }
}

[Collection("scene")]
public class LoseTests
{
    /// <summary>
    /// The kings sit in slots 0 to 3, and the aces and twos in slots 4 to 11, all covered by the
    /// bottom row QS QH QD QC JS JH JD. The deck holds only threes to eights.
    /// </summary>
    const string Dead = "KS KH KD KC AS AH AD AC 2S 2H 2D 2C JC 9S 9H 9D 9C 10S 10H 10D 10C QS QH QD QC JS JH JD "
        + "3S 3H 3D 3C 4S 4H 4D 4C 5S 5H 5D 5C 6S 6H 6D 6C 7S 7H 7D 7C 8S 8H 8D 8C";

    /// <summary>
    /// An empty string matches no code, so no swap happens. Swapping 8C with KC puts a king in the
    /// deck, and swapping it with AC puts a partner for the queens there. Swapping JD with 2C puts
    /// 2C at slot 27, beside JS and JH.
    /// </summary>
    [Theory]
    [InlineData("", "", true)]
    [InlineData("8C", "KC", false)]
    [InlineData("8C", "AC", false)]
    [InlineData("JD", "2C", false)]
    public void LostWhenNoKingNorPairCanEverMeet(string card, string swapWith, bool lost)
    {
        var codes = Dead.Split(' ');
        int a = Array.IndexOf(codes, card), b = Array.IndexOf(codes, swapWith);
        if (a >= 0)
            (codes[a], codes[b]) = (codes[b], codes[a]);
        bool entered = false;
        // The handler is attached only for Deal, so only a lose reached while dealing and settling
        // counts.
        Action<UIState> record = state => entered |= state == UIState.GAME_LOSE;
        UIManager.OnChangeUIStateEvent += record;
        Dealer.Deal(string.Join(" ", codes));
        UIManager.OnChangeUIStateEvent -= record;
        Assert.Equal(lost, entered);
    }
}

[Collection("scene")]
public class HintSearchTests
{
    static string[] Search(CardGamelogic logic)
    {
        var search = new SolitaireHintLogic((ClassicSolitaireLogic)logic);
        // Searching twice must still leave each hint listed once.
        search.GetPossibleHints();
        search.GetPossibleHints();
        // A hint target with no card, the empty deck spot, prints as "spot".
        return search.hints.Select(h => h.hintType + " " + string.Join(" ", h.CardsToHint.Select(c => c.GetCard()?.ToString() ?? "spot"))).ToArray();
    }

    [Fact]
    public void KingsFirstThenPairs()
    {
        Assert.Equal(new[] { "King KS", "Pair 10H 3C", "Pair JH 2C", "Pair QH AC" }, Search(Dealer.Deal()));
    }

    [Fact]
    public void WithNoMoveTheDeckTopThenTheEmptyDeckSpot()
    {
        // Bottom row 9C 10H 10C JH JC QH QC has no king and no two cards adding to 13, so the deck
        // top is the only hint.
        var logic = Dealer.Deal("AS 2S 3S 4S 5S 6S 7S 8S 9S 10S JS QS AH 2H 3H 4H 5H 6H 7H 8H 9H 9C 10H 10C JH JC QH QC "
            + "KH 4C 5C 6C 7C 8C AC 2C 3C KS KC AD 2D 3D 4D 5D 6D 7D 8D 9D 10D JD QD KD");
        Assert.Equal(new[] { "Deck KH" }, Search(logic));
        // Each tap draws one card, until the deck is empty.
        while (logic.CardsOnDeck.Count > 0)
            Dealer.Tap(logic.CardsOnDeck[0]);
        Assert.Equal(new[] { "Deck spot" }, Search(logic));
    }
}

[Collection("scene")]
public class UndoTests
{
    /// <summary>Every card's list, place, slot, position, blockers and input, with the score and moves.</summary>
    static string Snapshot(CardGamelogic logic)
    {
        // One second runs first so moving cards reach their places. Fixed decimals keep float
        // noise out of the comparison.
        Host.Run(1);
        return StatTrackingManager.PlayerScore + "/" + StatTrackingManager.PlayerMoves + " " + string.Join(" | ", new[] { logic.CardsOnTable, logic.CardsOnDeck, logic.DrawnCards }
            .Select(list => string.Join(" ", list.Select(c => string.Format("{0}@{1} {2:F3},{3:F3},{4:F4},{5:F1} {6}{7}", c.GetCard(), c.CardSlot, c.transform.position.x, c.transform.position.y,
                c.transform.position.z, c.transform.forward.z, c.numberOfBlockerCards, c.Interactable)))));
    }

    [Theory]
    [InlineData("king", 21, 0)]
    [InlineData("pair", 22, 23)]
    [InlineData("draw", -1, 0)]
    [InlineData("recycle", -1, 24)]
    public void EachKindOfMoveIsPutBackExactly(string kind, int slot, int other)
    {
        var logic = Dealer.Deal();
        if (kind == "recycle")
            for (int i = 0; i < other; i++)
                Dealer.Tap(logic.CardsOnDeck[0]);
        // A QH and AC pair is played before the tested move, so undo must put back only the last
        // move.
        Dealer.Tap(Dealer.Slot(26));
        Dealer.Tap(Dealer.Slot(27));
        var before = Snapshot(logic);
        if (slot >= 0)
            Dealer.Tap(Dealer.Slot(slot));
        if (kind == "pair")
            Dealer.Tap(Dealer.Slot(other));
        if (slot < 0)
            Dealer.Tap(logic.CardsOnDeck.Count > 0 ? logic.CardsOnDeck[0] : logic.cardGameLayout.DeckHolder.GetComponent<CardBehaviour>());
        Assert.NotEqual(before, Snapshot(logic));
        // UndoLastMove must return non-null, meaning a move was undone.
        Assert.NotNull(logic.UndoLastMove());
        Assert.Equal(before, Snapshot(logic));
    }
}

public class CardTests
{
    [Fact]
    public void CardsNameTheirValueAndSuit()
    {
        // Each card prints its value (A, 2 to 10, J, Q or K) followed by its suit letter.
        Assert.Equal("AS 10H KC 7D", string.Join(" ", new Card(CardType.Spades, 1), new Card(CardType.Heart, 10), new Card(CardType.Club, 13), new Card(CardType.Diamond, 7)));
    }

    [Fact]
    public void TheSortedDeckDrawsFromItsEndAndShufflingKeepsEveryCard()
    {
        var deck = CardDeck.GenerateSortedCardDeck();
        Assert.Equal(52, deck.Count);
        // DrawCard takes from the end of the list, giving KS and then KH.
        Assert.Equal("KS", deck.DrawCard().ToString());
        Assert.Equal("KH", deck.DrawCard().ToString());
        var shuffled = CardDeck.GenerateRegularCardDeck();
        // Both sides are sorted as strings, so only which cards are present is compared, not their
        // order.
        Assert.Equal(CardDeck.GenerateSortedCardDeck().cards.Select(c => c.ToString()).OrderBy(c => c), shuffled.cards.Select(c => c.ToString()).OrderBy(c => c));
        var empty = new CardDeck();
        Assert.Equal(0, empty.Count);
        Assert.Null(empty.DrawCard());
    }
}

[Collection("scene")]
public class CardEffectTests
{
    [Fact]
    public void TwoQuickInvalidMovesLeaveTheCameraWhereItWas()
    {
        Dealer.Deal();
        var camera = Camera.main.transform;
        var before = camera.position;
        int invalid = 0;
        Action<CardGamelogic> count = _ => invalid++;
        CardGamelogic.InValidMoveEvent += count;
        // Four taps with no host time between them make two refused 10H and JH pairs back to back.
        foreach (var slot in new[] { 22, 24, 22, 24 })
            Assert.True(Host.Tap(Dealer.Slot(slot).gameObject));
        CardGamelogic.InValidMoveEvent -= count;
        // One second lets both invalid-move effects finish before the camera's position is
        // compared.
        Host.Run(1);
        Assert.Equal(2, invalid);
        Assert.Equal(before, camera.position);
    }

    [Fact]
    public void ACardUnselectedBeforeItsBlinkBeginsStaysUnlit()
    {
        Dealer.Deal();
        var card = (PyramidCardBehaviour)Dealer.Slot(21);
        // UnSelected comes before any frame has run, and the glow must stay off through 90 frames.
        card.StartBlink();
        card.UnSelected();
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            Assert.False(card.GlowObject.activeSelf);
        }
    }
}

/// <summary>Hints and rewarded videos: controls switched off and on again, and a video used up once shown.</summary>
[Collection("scene")]
public class HintAndVideoTests
{
    [Fact]
    public void ReenabledHintButtonsSpendOneHintAPress()
    {
        Dealer.Deal();
        CardGamelogic.HintCount = 3;
        // Turning the component off and on runs OnDisable and OnEnable again, yet one press must
        // still take exactly one hint, from 3 to 2.
        Scene.Hints.enabled = false;
        Scene.Hints.enabled = true;
        Assert.True(Host.Click(Scene.Hints.HintButtons[0].gameObject));
        Host.Run(2);
        Assert.Equal(2, CardGamelogic.HintCount);
    }

    [Fact]
    public void ReenabledVideoPromptAsksForOneVideoAnOkPress()
    {
        Dealer.Deal();
        int asked = 0;
        Action notReady = () => asked++;
        Action<MoPubManager.RewardedVideoData> watched = _ => asked++;
        AdController.RewardedVideoNotReadyEvent += notReady;
        MoPubManager.onRewardedVideoReceivedRewardEvent += watched;
        Scene.RewardPanel.enabled = false;
        Scene.RewardPanel.enabled = true;
        // With no undos left, the undo press opens the reward prompt. Its OK press must ask for
        // one video, counted either as not-ready or as a reward.
        CardGamelogic.UndoCount = 0;
        Assert.True(Host.Click(Scene.Undos.UndoButtons[0].gameObject));
        Assert.True(Host.Click(Scene.RewardPanel.okButton.gameObject));
        Host.Run(1);
        AdController.RewardedVideoNotReadyEvent -= notReady;
        MoPubManager.onRewardedVideoReceivedRewardEvent -= watched;
        Assert.Equal(1, asked);
    }

    [Fact]
    public void AShownVideoIsUsedUpUntilTheNextOneLoads()
    {
        Dealer.Deal();
        int notReady = 0;
        Action count = () => notReady++;
        AdController.RewardedVideoNotReadyEvent += count;
        // The non-public static RewardedVideoLoaded is invoked by reflection to mark one video as
        // loaded.
        typeof(MoPubManager).GetMethod("RewardedVideoLoaded", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { "video" });
        AdController.ShowVideoReward(false);
        Assert.Equal(0, notReady);
        // The second show finds the video already used and raises not-ready once, which is counted
        // after one second.
        AdController.ShowVideoReward(false);
        AdController.RewardedVideoNotReadyEvent -= count;
        Host.Run(1);
        Assert.Equal(1, notReady);
    }
}
