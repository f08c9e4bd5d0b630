/*
 * Collects session and round analytics as Unity Analytics custom events. Awake subscribes to UI
 * state, undo and hint events, and OnDestroy unsubscribes. Entering GAME counts a play, stamps the
 * round start and sends a start event. GAME_WIN and GAME_LOSE send a finish event with the round
 * duration, followed by the round's hint and undo counts, which then reset. Session time runs from
 * Awake or resume to each pause, and device info is sent once at Start.
 */
using CardGameFramework;
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsController : MonoBehaviour {
    /// <summary>
    /// Start of the current app session, reset on Awake and on every resume.
    /// </summary>
    float StartTime;
    /// <summary>
    /// Set when the UI enters GAME; a finish before any GAME uses the default 0, so the duration
    /// becomes Time.time itself.
    /// </summary>
    float StartGameTime;
    /// <summary>
    /// Undo and hint counts are per round, sent and zeroed at each win or loss; GameWin, GameLose
    /// and GamePlayed keep growing for the component's lifetime.
    /// </summary>
    int UndoCalls = 0;
    int HintCalls = 0;
    int GameWin = 0;
    int GameLose = 0;
    int GamePlayed = 0;
    /// <summary>
    /// Subscribes in Awake so the first state change is not missed; OnDestroy unsubscribes.
    /// </summary>
    void Awake () {
        StartTime = Time.time;
        //Track
        UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
        UndoController.OnPressUndoEvent += UndoController_OnPressUndoEvent;
        HintController.OnHintButtonPress += HintController_OnHintButtonPress;
    }

    void OnDestroy () {
        UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
        UndoController.OnPressUndoEvent -= UndoController_OnPressUndoEvent;
        HintController.OnHintButtonPress -= HintController_OnHintButtonPress;
    }

    void Start () {
        //Track user info
        TrackDevice ();
    }

    void TrackDevice () {
        string deviceType = CardGameLayout.IsTablet ? "Tablet" : "Phone";
        // Sent once per component start, with the device kind from CardGameLayout.IsTablet and the
        // model and language from Unity.
        Analytics.CustomEvent ("GameLogin", new Dictionary<string, object> {
            {
                "login", true
            },
            {
                "deviceType", deviceType
            },
            {
                "deviceModel", SystemInfo.deviceModel
            },
            {
                "deviceID", string.Empty
            },
            {
                "deviceLanguage", Application.systemLanguage.ToString()
            }
        });

        Analytics.CustomEvent ("CheckTheme", new Dictionary<string, object> {
            {
                "Theme", Constants.Theme
            }
        });
    }

    void HintController_OnHintButtonPress () {
        HintCalls++;
    }

    void UndoController_OnPressUndoEvent (CardMove obj) {
        UndoCalls++;
    }

    void OnApplicationPause (bool pause) {
        if (pause) {
            float endTime = Time.time;
            // Example: resumed at 30 s and paused at 150 s sends Time 120.
            float totalTimeSpentInGame = endTime - StartTime;

            Analytics.CustomEvent ("Game_Open", new Dictionary<string, object> {
                {
                    "Time", totalTimeSpentInGame
                }
            });
        } else {
            StartTime = Time.time;
        }
    }

    /// <summary>
    /// States other than GAME, GAME_WIN and GAME_LOSE are ignored.
    /// </summary>
    private void UIManager_OnChangeUIStateEvent (UIState newState) {
        if (newState == UIState.GAME_WIN) {
            GameWin++;
            TrackNumberGameWin ();
            TrackGameFinishedEvent ();
        } else if (newState == UIState.GAME_LOSE) {
            GameLose++;
            TrackNumberGameLose ();
            TrackGameFinishedEvent ();
        } else if (newState == UIState.GAME) {
            GamePlayed++;
            StartGameTime = Time.time;
            TrackNumberGamePlayed ();
            TrackGameStartEvent ();
        }
    }

    void TrackGameFinishedEvent () {
        float endTime = Time.time;
        // Example: GAME entered at 40 s and GAME_WIN at 220 s gives GameFinishedTime 180.
        float totalTimeSpentInGame = endTime - StartGameTime;

        Analytics.CustomEvent ("GameFinish", new Dictionary<string, object> {
            {
                "gameFinish", true
            },
            {
                "Score", StatTrackingManager.PlayerScore
            },
            {
                "Moves", StatTrackingManager.PlayerMoves
            },
            {
                "GameTimer", StatTrackingManager.GameTimer
            },
            {
                "ModePlayed", GameModeManager.currentGameMode.ToString()
            },
            {
                "GameFinishedTime", totalTimeSpentInGame
            }
        });

        // Sent after GameFinish; both reset their counters, so presses between a finish and the
        // next GAME count toward the next round.
        TrackNumberHintCalls ();
        TrackNumberUndoCalls ();
    }

    void TrackGameStartEvent () {
        // Score, moves and timer are read as they stand when GAME is entered.
        Analytics.CustomEvent ("GameStart", new Dictionary<string, object> {
            {
                "gameStart", true
            },
            {
                "Score", StatTrackingManager.PlayerScore
            },
            {
                "Moves", StatTrackingManager.PlayerMoves
            },
            {
                "GameTimer", StatTrackingManager.GameTimer
            },
            {
                "ModePlayed", GameModeManager.currentGameMode.ToString()
            }
        });
    }

    void TrackNumberUndoCalls () {
        Analytics.CustomEvent ("Undo_Calls", new Dictionary<string, object> {
            {
                "Count", UndoCalls
            }
        });
        UndoCalls = 0;
    }

    void TrackNumberHintCalls () {
        Analytics.CustomEvent ("Hint_Calls", new Dictionary<string, object> {
            {
                "Count", HintCalls
            }
        });
        HintCalls = 0;
    }

    /// <summary>
    /// Sends the running total rather than an increment: after the third GAME state the Count is 3.
    /// </summary>
    void TrackNumberGamePlayed () {
        Analytics.CustomEvent ("Game_Played", new Dictionary<string, object> {
            {
                "Count", GamePlayed
            }
        });
    }

    void TrackNumberGameWin () {
        Analytics.CustomEvent ("Game_Win", new Dictionary<string, object> {
            {
                "Count", GameWin
            }
        });
    }

    void TrackNumberGameLose () {
        Analytics.CustomEvent ("Game_Lose", new Dictionary<string, object> {
            {
                "Count", GameLose
            }
        });
    }
}
