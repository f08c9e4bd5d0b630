/*
 * Plays each job of the game end to end through Game, which starts the program as a child process
 * and hands back each printed screen. Every test builds its own Game, types clicks, taps, drags
 * and other commands, and asserts on the screen text and on the bracketed status line. Fixed seeds
 * make the deals repeatable, so rows, scores and move counts can be matched exactly. Online runs
 * send HTTP to a responder on this machine so that ads fill; offline runs send it to port 9, where
 * nothing answers.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// One test a job, played through the start program with typed commands. Seed 2 deals a classic game
/// whose bottom row is JC JD AH KH AS QD 2D (a king at 24, JC+2D and QD+AS pairs) and whose deck starts KC KS JH QH.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Each card prints as position:card, with 21 to 27 the bottom row. A trailing * marks a card
    /// that is uncovered and free to play, and a removed card leaves only its position and blanks.
    /// </summary>
    const string Seed2BottomRow = "21:JC * 22:JD * 23:AH * 24:KH * 25:AS * 26:QD * 27:2D *";

    [Fact]
    public void DealThenPairByTap()
    {
        using var game = new Game(2);
        Assert.StartsWith("[HOME]", game.Status);
        // This run is offline, so no native ad fills and no call-to-action button is offered.
        Assert.DoesNotContain("calltoaction", game.Screen);
        var screen = game.Send("click classic");
        Assert.StartsWith("[GAME] mode Classic | draw 1 | score 0 | moves 0", game.Status);
        Assert.Contains(Seed2BottomRow, screen);
        // 52 cards less the 28 dealt leaves 24 in the deck and nothing drawn. Carriage returns are
        // stripped so that the newline match holds on any platform.
        Assert.Contains("Deck: 24 | Drawn: \n", screen.Replace("\r", ""));
        // A first tap only selects a card, which is then marked + instead of *.
        Assert.Contains("21:JC +", game.Send("tap 21"));
        // Tapping 2D pairs it with the selected JC (11 + 2 = 13), which scores 10 and counts as
        // one move.
        screen = game.Send("tap 27");
        Assert.Contains("score 10 | moves 1", game.Status);
        Assert.Contains("21:     22:JD *", screen);
        // 15 and 20 have each lost one of the two cards covering them, and stay blocked
        Assert.Contains("15:8D   16:5C", screen);
        Assert.Contains("20:QC   \n", screen.Replace("\r", ""));
    }

    [Fact]
    public void OnlineStartShowsTheNativeAdMenuWhoseButtonsAreItsClicks()
    {
        // Online, the native ad has loaded by the first screen. Its call-to-action button reaches
        // the click handler registered for the ad.
        using var game = new Game(online: true);
        Assert.Contains("Native ad: Stand-in native ad (Install)", game.Screen);
        Assert.Contains("AudienceNetwork: native ad clicked: YOUR_PLACEMENT_ID", game.Send("click calltoaction"));
    }

    [Fact]
    public void KingGoesAlone()
    {
        using var game = new Game(2);
        game.Send("click classic");
        // A king counts 13 on its own, so one tap clears it for 5 points, half of a pair's 10.
        var screen = game.Send("tap 24");
        Assert.Contains("score 5 | moves 1", game.Status);
        Assert.Contains("23:AH * 24:     25:AS *", screen);
    }

    [Fact]
    public void DragPairsOnlyCardsSummingTo13()
    {
        using var game = new Game(2);
        game.Send("click classic");
        // JC and JD sum to 22, so the drag is ignored: no score, no move, and the row is
        // unchanged.
        var screen = game.Send("drag 21 22");
        Assert.Contains("score 0 | moves 0", game.Status);
        Assert.Contains(Seed2BottomRow, screen);
        // QD + AS = 12 + 1 = 13, so dragging either card onto the other removes both.
        screen = game.Send("drag 26 25");
        Assert.Contains("score 10 | moves 1", game.Status);
        Assert.Contains("24:KH * 25:     26:     27:2D *", screen);
    }

    [Fact]
    public void DrawsOneOrThreeCards()
    {
        using var game = new Game(2);
        game.Run("click draw1", "click classic");
        // Seed 2's deck starts with KC, so a draw-one tap moves KC to the drawn pile, starred as
        // the playable drawn card.
        Assert.Contains("Deck: 23 | Drawn: KC*", game.Send("tap deck"));
        game.Run("click menu", "click home", "click draw3", "click strategy");
        Assert.StartsWith("[GAME] mode Strategy | draw 3", game.Status);
        // With draw three, one tap takes the deck from 24 to 21 and shows three drawn cards, with
        // only the last one starred.
        Assert.Matches(@"Deck: 21 \| Drawn: \w+ \w+ \w+\*\n", game.Send("tap deck").Replace("\r", ""));
    }

    [Fact]
    public void RecycleTurnsTheDrawnCardsBackInTheirOrder()
    {
        using var game = new Game();
        game.Send("click tutorial");
        for (int i = 0; i < 24; i++)
            game.Send("tap deck");
        // Twenty-four draws empty the deck, and the drawn pile lists its cards in the order they
        // were drawn.
        Assert.Contains("Deck: 0 | Drawn: 6S 6H 6D 6C 5S", game.Screen);
        // A tap on the empty deck turns the drawn pile back into the deck, and that counts as the
        // 25th move.
        Assert.Contains("Deck: 24 | Drawn: \n", game.Send("tap deck").Replace("\r", ""));
        Assert.Contains("moves 25", game.Status);
        // The first card drawn after recycling is again 6S, the first card drawn before.
        Assert.Contains("Deck: 23 | Drawn: 6S*", game.Send("tap deck"));
    }

    [Fact]
    public void TutorialSortedDealIsWon()
    {
        using var game = new Game();
        game.Run("click draw3", "click tutorial");
        // A tap on deck draws, a tap on drawn plays the top drawn card, and a number plays that
        // pyramid position. The tutorial's sorted deal lets this fixed sequence clear everything.
        var moves = "deck drawn 24 drawn 25 drawn 26 deck drawn 21 drawn 22 drawn 27 deck drawn 18 drawn 20 drawn 23 deck drawn 16 "
            + "drawn 17 drawn 19 deck drawn 12 drawn 13 drawn 14 deck drawn 8 drawn 9 drawn 15 deck drawn 5 drawn 10 drawn 11 deck "
            + "drawn 6 drawn 7 3 drawn 4 1 2 0";
        var screen = game.Run(moves.Split(' ').Select(m => "tap " + m).ToArray());
        // 260 is what clearing all 52 cards yields: 4 kings at 5 points plus 24 pairs at 10.
        Assert.StartsWith("[GAME_WIN_TUTORIAL] mode Tutorial | draw 3 | score 260", game.Status);
        // The achievement report is answered on a later frame, so its text may only appear after
        // the extra wait.
        Assert.Contains("Solitaire Savvy 100% completed", screen + game.Send("wait 1"));
        game.Send("click play");
        Assert.StartsWith("[GAME] mode Classic", game.Status);
    }

    [Fact]
    public void GameWithNoMoveLeftIsLostAndCanBeRestarted()
    {
        using var game = new Game(27);
        game.Send("click classic");
        // Keeps the bottom row as first dealt, so it can be compared after the restart.
        var opening = Regex.Match(game.Screen, "21:.*").Value;
        game.Run("tap 21", "tap 22", "tap 23", "tap 15", "tap 27", "tap 16", "tap 24", "tap 17", "tap deck", "tap drawn", "tap 10");
        Assert.StartsWith("[GAME]", game.Status);
        game.Run("tap deck", "tap deck", "tap deck", "tap deck", "tap deck", "tap drawn", "tap deck", "tap deck", "tap deck", "tap drawn");
        Assert.StartsWith("[GAME]", game.Status);
        game.Send("tap 25");
        // The tap on 25 leaves no move, so the status turns to GAME_LOSE and keeps the score and
        // move count of the play so far.
        Assert.StartsWith("[GAME_LOSE] mode Classic | draw 1 | score 65 | moves 17", game.Status);
        Assert.EndsWith("Buttons: home newgame restart", game.Screen.TrimEnd());
        // Restart deals the same cards, so the saved bottom row comes back and score and moves
        // reset.
        Assert.Contains(opening, game.Send("click restart"));
        Assert.StartsWith("[GAME] mode Classic | draw 1 | score 0 | moves 0", game.Status);
    }

    [Fact]
    public void RestartDealsTheSameCardsAndNewGameOthers()
    {
        using var game = new Game(2);
        game.Run("click classic", "tap 24");
        // Restarting after a move redeals seed 2's cards, so KH is back at 24.
        Assert.Contains(Seed2BottomRow, game.Run("click menu", "click restart"));
        Assert.StartsWith("[GAME] mode Classic | draw 1 | score 0 | moves 0", game.Status);
        game.Run("click menu", "click newgame");
        Assert.StartsWith("[GAME] mode Classic | draw 1 | score 0 | moves 0", game.Status);
        // New game deals other cards, though the deck still holds the 24 left after the pyramid.
        Assert.DoesNotContain(Seed2BottomRow, game.Screen);
        Assert.Contains("Deck: 24", game.Screen);
    }

    [Fact]
    public void HintsRunOutIntoTheRewardedVideoPrompt()
    {
        // A rewarded video needs the network, so this run is online, and Game waits until the
        // video is found.
        using var game = new Game(online: true);
        game.Send("click tutorial");
        // At the tutorial's start the only help is to draw, so the hint names the deck.
        Assert.Contains("Hint: deck", game.Send("click hint"));
        game.Send("tap deck");
        // After one draw, the hint pairs 7S at 24 with the drawn 6S (7 + 6 = 13).
        Assert.Contains("Hint: 24:7S 6S", game.Send("click hint"));
        game.Send("click hint");
        // Three hints were given, so the starting stock of 3 is used up.
        Assert.Contains("hints 0", game.Status);
        Assert.Contains("Prompt: watch a video", game.Send("click hint"));
        Assert.Contains("MoPub: rewarded video shown", game.Send("click ok"));
        // Watching the video refills the hints to 3 and closes the prompt.
        Assert.Contains("hints 3", game.Status);
        Assert.DoesNotContain("Prompt:", game.Screen);
    }

    [Fact]
    public void EachKindOfMoveIsUndone()
    {
        using var game = new Game(2, online: true);
        game.Send("click classic");
        game.Send("tap 24");
        // Undoing the king puts KH back and returns score and moves to 0, spending one of the 3
        // undos.
        Assert.Contains(Seed2BottomRow, game.Send("click undo"));
        Assert.Contains("score 0 | moves 0 | time", game.Status);
        Assert.Contains("undos 2", game.Status);
        game.Run("tap 21", "tap 27");
        // A pair is undone as one move, and both JC and 2D come back.
        Assert.Contains(Seed2BottomRow, game.Send("click undo"));
        Assert.Contains("score 0 | moves 0 | time", game.Status);
        game.Send("tap deck");
        // Undoing a draw returns KC to the deck and uses the last undo.
        Assert.Contains("Deck: 24 | Drawn: \n", game.Send("click undo").Replace("\r", ""));
        Assert.Contains("undos 0", game.Status);
        // With no undos left, undo offers a video, and watching it refills the undos to 3.
        Assert.Contains("Prompt: watch a video", game.Send("click undo"));
        game.Send("click ok");
        Assert.Contains("undos 3", game.Status);
        for (int i = 0; i < 24; i++)
            game.Send("tap deck");
        // Twenty-four draws empty the deck, and this drawn pile is kept to check the undo of the
        // recycle.
        var drawn = Regex.Match(game.Screen, "Deck: 0 \\| Drawn: .*").Value;
        game.Send("tap deck");
        // Undoing the recycle restores the drawn pile as it was and takes moves back from 25 to
        // 24.
        Assert.Contains(drawn, game.Send("click undo"));
        Assert.Contains("moves 24", game.Status);
    }

    [Fact]
    public void OfflineOutOfUndosTheVideoIsNotReady()
    {
        using var game = new Game(2);
        // Three king plays, each undone, spend all 3 undos.
        game.Run("click classic", "tap 24", "click undo", "tap 24", "click undo", "tap 24", "click undo");
        Assert.Contains("Prompt: watch a video", game.Send("click undo"));
        // Offline, the ad request never succeeds, so no video is loaded. Ok gives a not-ready
        // notice instead of a video, and the undo count stays 0.
        var screen = game.Send("click ok");
        Assert.Contains("Prompt: no video is ready yet (ok)", screen);
        Assert.DoesNotContain("rewarded video shown", screen);
        Assert.Contains("undos 0", game.Status);
        Assert.DoesNotContain("Prompt:", game.Send("click ok"));
    }

    [Fact]
    public void NoFramesRunWhileTheAppIsPaused()
    {
        using var game = new Game(2);
        game.Send("click classic");
        var before = game.Status;
        // The status carries a running time, so an unchanged status across the wait shows that no
        // frame ran while paused.
        game.Run("pause", "wait 1");
        Assert.Equal(before, game.Status);
        game.Send("resume");
        // After resume, frames run again and the time moves on.
        Assert.NotEqual(before, game.Status);
    }

    [Fact]
    public void SettingsToggleAndLastToTheNextRun()
    {
        using (var game = new Game())
        {
            Assert.Contains("Settings: sound on | notifications on | right hand | theme Original Theme", game.Send("click settings"));
            // Each click flips one setting, and the theme click moves to the next theme.
            game.Run("click sound", "click notifications", "click hand", "click theme");
            Assert.Contains("Settings: sound off | notifications off | left hand | theme Green Theme", game.Screen);
            Assert.DoesNotContain("Settings:", game.Send("click back"));
            Assert.StartsWith("[HOME]", game.Status);
            // The first program ends through its own quit command before a second run starts on
            // the same data folder.
            game.Quit();
            using var next = new Game(data: game.Data);
            // The three toggles come back from the first run; the theme is not checked here.
            Assert.Contains("Settings: sound off | notifications off | left hand", next.Send("click settings"));
        }
    }

    [Fact]
    public void RemoveAdsIsRefusedAndRestoreFindsNothing()
    {
        using var game = new Game(online: true);
        var screen = game.Send("click removeads");
        Assert.Contains("Billing: purchase refused", screen);
        Assert.Contains("Transaction State = FAILED", screen);
        Assert.Contains("removeads", game.Screen.Split('\n').Last(l => l.StartsWith("Buttons:")));
        // Hints and undos are still at their starting 3 after the refused purchase.
        Assert.Contains("hints 3 | undos 3", game.Send("click classic"));
        game.Run("click menu", "click settings");
        // Restore answers with an empty list, which the game shows as this prompt.
        Assert.Contains("Prompt: There were no purchases made on this account (ok)", game.Send("click restore"));
    }

    [Fact]
    public void ClassicWinIsReportedToAchievementsAndLeaderboard()
    {
        using var game = new Game(2);
        game.Run("click draw3", "click classic");
        var moves = "24 21 27 23 26 20 25 deck deck deck deck drawn 17 deck drawn 18 deck deck deck deck deck deck deck deck drawn 12 "
            + "deck deck deck drawn 22 15 16 deck drawn 11 deck deck deck deck deck drawn 7 deck deck deck deck deck deck deck deck drawn 19 "
            + "drawn 10 deck deck deck deck deck deck drawn 13 6 8 3 4 deck deck drawn 14 deck deck deck deck deck drawn 9 5 deck drawn 1 "
            + "drawn 2 drawn 0";
        var screen = game.Run(moves.Split(' ').Select(m => "tap " + m).ToArray());
        // Clearing the pyramid in classic draw three wins at 210 points, and the score goes to the
        // board for classic draw three.
        Assert.StartsWith("[GAME_WIN] mode Classic | draw 3 | score 210", game.Status);
        Assert.Contains("score reported: HIGHEST_SCORE_BOARD_MODE_1_2 = 210", screen);
        screen = game.Run("click home", "click bestscore", "click boarddraw3", "click classicscore", "click achievements");
        // The leaderboard holds only the scores reported in this run, here the single 210.
        Assert.Contains("leaderboard shown: HIGHEST_SCORE_BOARD_MODE_1_2 (ALL_TIME) scores: [210]", screen);
        // One classic win completes Classic Adept and adds partial progress to the other two
        // achievements.
        Assert.Contains("achievements shown: [Classic Adept 100% completed, Classic Master 10%, Pyramid Master 2%]", screen);
        // The draw-one board got no score, so its list is empty.
        Assert.Contains("leaderboard shown: HIGHEST_SCORE_BOARD_MODE_1_1 (ALL_TIME) scores: []", game.Run("click boarddraw1", "click classicscore"));
        Assert.DoesNotContain("Best scores:", game.Send("click close"));
    }

    [Fact]
    public void NotificationIsScheduledOnReturningHome()
    {
        using var game = new Game();
        var screen = game.Run("wait 5", "click classic", "click menu", "click home");
        Assert.Matches("NotificationService: notification scheduled: \".+\" at .+, repeat DAY", screen);
    }

    [Fact]
    public void KeyNShowsThePromptWhoseButtonOpensTheStore()
    {
        using var game = new Game();
        Assert.Contains("Prompt: Win 2 classic games today for a reward! (ok, cancel)", game.Send("key N"));
        // Ok opens the game's store page and closes the prompt.
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.brarora.solitaire", game.Send("click ok"));
        Assert.DoesNotContain("Prompt:", game.Screen);
    }

    [Fact]
    public void RotationRebuildsTheBannerAndCardsStillPlay()
    {
        using var game = new Game(2);
        game.Send("click classic");
        var screen = game.Send("rotate");
        // Rotating switches to landscape at 1920 by 1080 and creates the banner again.
        Assert.Contains("Screen: LandscapeLeftwidth: 1920height: 1080", screen);
        Assert.Contains("MoPub: banner created", screen);
        game.Send("tap 24");
        // Seed 2's KH still clears from 24 after the rotation, for 5 points.
        Assert.Contains("score 5 | moves 1", game.Status);
    }

    [Fact]
    public void HintCountIsCarriedToTheNextRun()
    {
        using var game = new Game();
        game.Run("click tutorial", "click hint", "click hint", "click hint");
        Assert.Contains("hints 0", game.Status);
        // Offline, running out of hints gives this notice rather than the video offer seen online.
        Assert.Contains("Prompt: no hints left", game.Send("click hint"));
        game.Quit();
        using var next = new Game(data: game.Data);
        // The next run on the same data folder starts with the 0 hints left by the first.
        Assert.Contains("hints 0", next.Status);
    }
}
