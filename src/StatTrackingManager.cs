using CardGameFramework;
using UnityEngine;

/// <summary>
/// Keeps the score, moves and time of the current game and reports them to the leaderboards on a
/// win. CardGamelogic counts the moves itself and puts score and moves back on undo.
/// </summary>
public class StatTrackingManager : MonoBehaviour {
    const int PointsPerCard = 5;

    public static int PlayerScore;
    public static int PlayerMoves;
    public static float GameTimer;

    bool timerRunning;

    void OnEnable () {
        CardGamelogic.CardMovedToPileEvent += CardGamelogic_CardMovedToPileEvent;
        CardGamelogic.RestartGameEvent += CardGamelogic_RestartGameEvent;
        CardGamelogic.FinishDealCardsEvent += CardGamelogic_FinishDealCardsEvent;
        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
    }

    void OnDisable () {
        CardGamelogic.CardMovedToPileEvent -= CardGamelogic_CardMovedToPileEvent;
        CardGamelogic.RestartGameEvent -= CardGamelogic_RestartGameEvent;
        CardGamelogic.FinishDealCardsEvent -= CardGamelogic_FinishDealCardsEvent;
        UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
    }

    /// <summary>
    /// The clock runs only in GAME, so it also holds while the in-game menu is open.
    /// </summary>
    void Update () {
        if (timerRunning && UIManager.Instance.currentState == UIState.GAME) {
            GameTimer += Time.deltaTime;
        }
    }

    void CardGamelogic_CardMovedToPileEvent (CardGamelogic obj) {
        PlayerScore += PointsPerCard;
    }

    void CardGamelogic_RestartGameEvent (CardGamelogic obj) {
        PlayerScore = 0;
        PlayerMoves = 0;
        GameTimer = 0;
        timerRunning = false;
    }

    void CardGamelogic_FinishDealCardsEvent (CardGamelogic obj) {
        timerRunning = true;
    }

    void UIManager_OnChangeUIStateEvent (UIState newState) {
        if (newState == UIState.GAME_WIN) {
            timerRunning = false;
            // Sub mode 1 is one card a draw, anything else 2, as OnClickShowLeaderboardUI shows them.
            int mode = (int)GameModeManager.currentGameMode;
            int subMode = CardGamelogic.CardsPerDraw == 1 ? 1 : 2;
            GameServicesManager.SetLeaderBoardValue (GameServicesManager.HIGHEST_SCORE_BOARD (mode, subMode), PlayerScore);
            GameServicesManager.SetLeaderBoardValue (GameServicesManager.LOWEST_MOVE_BOARD (mode, subMode), PlayerMoves);
            GameServicesManager.SetLeaderBoardValue (GameServicesManager.SHORTEST_TIME_BOARD (mode, subMode), (int)GameTimer);
        } else if (newState == UIState.GAME_LOSE) {
            timerRunning = false;
        }
    }
}
