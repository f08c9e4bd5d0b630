/*
 * Connects the game to the native game services plugin for achievements and leaderboards. Start
 * checks the service, signs the local user in if needed and loads achievement progress, which also
 * seeds the persisted win counters. It then listens for UI state changes, hint presses, restarts
 * and tutorial completion, and OnDestroy removes those handlers. Wins, losses, hint presses and
 * tutorial ends become achievement progress reports, while static helpers build leaderboard IDs,
 * report scores and open the native views. The static isAvailable flag, set during Start, gates
 * progress reports only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.GameServices;
using VoxelBusters.Utility;
using CardGameFramework;

public class GameServicesManager : MonoBehaviour
{
    #region Achievement ID
    public const string Solitaire_Savvy = "Solitaire Savvy";
    public const string Classic_Adept = "Classic Adept";
    public const string Game_Planner = "Game Planner";
    public const string Classic_Master = "Classic Master";
    public const string Grand_Schemer = "Grand Schemer";
    public const string Pyramid_Master = "Pyramid Master";
    public const string Grand_Master = "Grand Master";
    public const string Make_it_seem_easy = "Make it seem easy";
    public const string So_many_possibilities = "So many possibilities";
    public const string No_Luck_Needed = "No Luck Needed";
    #endregion

    #region Leaderboard
    /// <summary>
    /// Builds an ID from mode and sub-mode: mode 1 and sub-mode 2 give
    /// "SHORTEST_TIME_BOARD_MODE_1_2", and the other two builders follow the same pattern.
    /// </summary>
    public static string SHORTEST_TIME_BOARD(int mode, int subMode)
    {
        return string.Format("SHORTEST_TIME_BOARD_MODE_{0}_{1}", mode, subMode);
    }

    public static string HIGHEST_SCORE_BOARD(int mode, int subMode)
    {
        return string.Format("HIGHEST_SCORE_BOARD_MODE_{0}_{1}", mode, subMode);
    }

    public static string LOWEST_MOVE_BOARD(int mode, int subMode)
    {
        return string.Format("LOWEST_MOVE_BOARD_MODE_{0}_{1}", mode, subMode);
    }
    #endregion

    #region private fields

    /// <summary>
    /// Row limit given to leaderboards made by CreateLeaderboardWithGlobalID.
    /// </summary>
    private int m_maxScoreResults = 20;
    /// <summary>
    /// Achievements loaded from the service, keyed by global identifier. UnlockAchievements reads
    /// this to skip completed ones, and it stays empty until loading succeeds.
    /// </summary>
    private Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();

    private VoxelBusters.NativePlugins.Leaderboard m_curLeaderboard;

    /// <summary>
    /// -1 means the value has not yet been read from PlayerPrefs; the property below loads it on
    /// first use.
    /// </summary>
    private int numberOfClassicGameWin = -1;
    /// <summary>
    /// Kept only in memory: counts wins in a row since the last loss and starts at zero whenever
    /// this component is created.
    /// </summary>
    private int NumberOfConsecutiveGameWin;

    private int numberofStrategyGameWin = -1;
    /// <summary>
    /// Hint presses since the last restart, used for the five-hints achievement.
    /// </summary>
    private int hintCountInOneGame;

    /// <summary>
    /// Both accessors load the stored value lazily. The setter only ever raises the count and
    /// always writes the result back to PlayerPrefs, so a lower value is ignored: with 8 stored,
    /// setting 5 keeps 8, and setting 9 stores 9.
    /// </summary>
    private int NumberOfClassicGameWin
    {
        get
        {
            if(numberOfClassicGameWin == -1)
            {
                numberOfClassicGameWin = PlayerPrefs.GetInt("NumberOfClassicGameWin",0);
            }

            return this.numberOfClassicGameWin;
        }
        set
        {
            if (numberOfClassicGameWin == -1)
            {
                numberOfClassicGameWin = PlayerPrefs.GetInt("NumberOfClassicGameWin", 0);
            }

            if(this.numberOfClassicGameWin  < value)
            {
                this.numberOfClassicGameWin = value;
            }
            PlayerPrefs.SetInt("NumberOfClassicGameWin", this.numberOfClassicGameWin);
        }
    }

    /// <summary>
    /// Follows the same lazy-load, raise-only rule as NumberOfClassicGameWin, under its own
    /// PlayerPrefs key.
    /// </summary>
    private int NumberOfStrategyGameWin
    {
        get
        {
            if (numberofStrategyGameWin == -1)
            {
                numberofStrategyGameWin = PlayerPrefs.GetInt("NumberOfStrategyGameWin", 0);
            }

            return this.numberofStrategyGameWin;
        }
        set
        {
            if (numberofStrategyGameWin == -1)
            {
                numberofStrategyGameWin = PlayerPrefs.GetInt("NumberOfStrategyGameWin", 0);
            }

            if (this.numberofStrategyGameWin < value)
            {
                this.numberofStrategyGameWin = value;
            }

            PlayerPrefs.SetInt("NumberOfStrategyGameWin", this.numberofStrategyGameWin);
        }
    }

    #endregion

    public enum LeaderboardType
    {
        HIGHEST_SCORE,
        LOWEST_MOVES,
        SHORTEST_TIME
    }
    /// <summary>
    /// If the service is missing or sign-in fails, isAvailable stays false and achievements are not
    /// loaded; the event handlers are attached in every case.
    /// </summary>
    void Start()
    {
        // Check whether Game Services feature is supported or not
        if (NPBinding.GameServices.IsAvailable())
        {
            isAvailable = true;
            Utilities.DebugLog("Game service is available");
            // If local user is already authenticated, then skip call for it.
            if (NPBinding.GameServices.LocalUser.IsAuthenticated)
            {
                isAvailable = true;
                LoadAchievements();
            }
            else
            {
                // Authenticate local user
                NPBinding.GameServices.LocalUser.Authenticate((_success, _error) =>
                {
                    Utilities.DebugLog("Local user authentication finished.");
                    Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));
                    // Query local user information
                    if (_success)
                    {
                        isAvailable = true;
                        Utilities.DebugLog(string.Format("Local user details= {0}.", NPBinding.GameServices.LocalUser));
                        // Load achievements as it is being used to save stat on Game Center
                        
                        LoadAchievements();
                    }
                    else
                    {
                        isAvailable = false;
                    }
                });
            }
        }
        else
        {
            isAvailable = false;
        }

        UIManager.OnChangeUIStateEvent += SetAchievements;
        HintController.OnHintButtonPress += HintController_OnHintButtonPress;
        CardGamelogic.RestartGameEvent += CardGamelogic_RestartGameEvent;
        CardGamelogic.OnTutorialFinishEvent += UnlockTutorialAchievement;
    }

    /// <summary>
    /// Detaches the same four handlers so the static events keep no reference to a destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        UIManager.OnChangeUIStateEvent -= SetAchievements;
        HintController.OnHintButtonPress -= HintController_OnHintButtonPress;
        CardGamelogic.RestartGameEvent -= CardGamelogic_RestartGameEvent;
        CardGamelogic.OnTutorialFinishEvent -= UnlockTutorialAchievement;
    }

    private void UnlockTutorialAchievement()
    {
        UnlockAchievements(GameServicesManager.Solitaire_Savvy);
    }

    private void CardGamelogic_RestartGameEvent(CardGamelogic obj)
    {
        // Reset hint when start new game
        hintCountInOneGame = 0;
    }

    /// <summary>
    /// The achievement is reported only on the press that brings the count to exactly 5; later
    /// presses in the same game do not report again.
    /// </summary>
    private void HintController_OnHintButtonPress()
    {
        hintCountInOneGame ++;
        if(hintCountInOneGame == 5)
        {
            UnlockAchievements(So_many_possibilities);
        }
    }

    
    /// <summary>
    /// Static settings shared with other classes; OnClickShowLeaderboardUI reads DrawCardsOption to
    /// pick a leaderboard sub-mode.
    /// </summary>
    public static int SelectedSuits;
    public static int DrawCardsOption = 0;

    /// <summary>
    /// A coroutine is needed because the handling waits one second after the state change before
    /// acting.
    /// </summary>
    void SetAchievements(UIState newState)
    {
        StartCoroutine(SetAchievementsCoroutine(newState));
    }
    IEnumerator SetAchievementsCoroutine(UIState newState)
    {
        yield return new WaitForSeconds(1f);
        if (newState == UIState.GAME_WIN)
        {
            if (GameModeManager.currentGameMode == GameModeManager.GameMode.Classic)
            {
                NumberOfClassicGameWin++;
                UnlockAchievements(Classic_Adept);
                
                // The full win count is reported as steps completed, so each multi-step
                // achievement shows wins divided by its step total; 5 wins against 50 steps gives
                // 10 percent.
                UnlockAchievements(Classic_Master, NumberOfClassicGameWin);
                UnlockAchievements(Pyramid_Master, NumberOfClassicGameWin);
            }
            else if(GameModeManager.currentGameMode == GameModeManager.GameMode.Strategy)
            {
                NumberOfStrategyGameWin++;
                UnlockAchievements(Game_Planner);
                UnlockAchievements(Grand_Schemer, NumberOfStrategyGameWin);
                UnlockAchievements(Grand_Master, NumberOfStrategyGameWin);
            }

            // Wins in any mode count toward the streak. The achievement fires only when the streak
            // reaches exactly 3, and a GAME_LOSE state resets it.
            NumberOfConsecutiveGameWin++;
            if(NumberOfConsecutiveGameWin == 3)
            {
                UnlockAchievements(No_Luck_Needed);
            }

            if(StatTrackingManager.GameTimer < 90)
            {
                UnlockAchievements(Make_it_seem_easy);
            }
        }
        else if(newState == UIState.GAME_WIN_TUTORIAL || newState == UIState.CLASSIC_END_TUTORIAL)
        {
            Utilities.DebugLog("Set unlock tutorial complete");
            // The same achievement is also reported through OnTutorialFinishEvent; once the loaded
            // data marks it completed, UnlockAchievements skips any repeat.
            UnlockTutorialAchievement();
        }
        else if(newState == UIState.GAME_LOSE)
        {
            NumberOfConsecutiveGameWin = 0;
        }
    }

    /// <summary>
    /// Skips only achievements that the loaded data marks completed, so unknown or not-yet-loaded
    /// IDs are still reported. The count is passed on as steps completed, not added to earlier
    /// progress, and single-step calls use the default of 1.
    /// </summary>
    void UnlockAchievements(string globalID, int numberOfIncrement = 1)
    {
        if(m_achievements.ContainsKey(globalID) && m_achievements[globalID].Completed)
        {
            Utilities.DebugLog(globalID + "Achievement already completed");
            return;
        }
        
        ReportProgressWithGlobalID(globalID, numberOfIncrement);
    }
    /// <summary>
    /// Fills m_achievements and rebuilds the win counters from server progress as percent divided
    /// by 100 times the step total, truncated: 40 percent of 25 steps gives 10 wins. Because the
    /// raise-only setters are used, a server count below the stored one leaves the stored count in
    /// place.
    /// </summary>
    void LoadAchievements()
    {
        // Loads player progress on GameCenter
        NPBinding.GameServices.LoadAchievements((_achievements, _error) =>
        {
            Utilities.DebugLog("Request to load achievements finished.");
            Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));

            // Print achievement details
            if (_achievements != null)
            {
                int _achievementsCount  = _achievements.Length;
                Utilities.DebugLog(string.Format("Total loaded achievements= {0}.", _achievementsCount));

                for (int _iter = 0; _iter < _achievementsCount; _iter++)
                {
                    Utilities.DebugLog(string.Format("[Index {0}]: {1}", _iter, _achievements[_iter]));
                    m_achievements.Add(_achievements[_iter].GlobalIdentifier, _achievements[_iter]);

                    if (_achievements[_iter].GlobalIdentifier == Grand_Master)
                    {
                        NumberOfStrategyGameWin = (int)((_achievements[_iter].PercentageCompleted / 100)
                        * NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(Grand_Master));
                        Utilities.DebugLog("Number of strategy win before: " + NumberOfStrategyGameWin);
                    }
                    else if(_achievements[_iter].GlobalIdentifier == Pyramid_Master)
                    {
                        NumberOfClassicGameWin = (int)((_achievements[_iter].PercentageCompleted / 100)
                        * NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(Pyramid_Master));
                        Utilities.DebugLog("Number of classic win before: " + NumberOfClassicGameWin);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Turns steps into a percentage, steps divided by the achievement's step total times 100 (3 of
    /// 10 gives 30), and sends it. Does nothing while isAvailable is false, and the result is only
    /// logged.
    /// </summary>
    static void ReportProgressWithGlobalID(string _achievementGID, int noOfCompletedSteps)
    {
        if (!isAvailable)
            return;

        // Percentage of progress for achievement with GID=     
        int achievementTotalNoOfSteps = NPBinding.GameServices.GetNoOfStepsForCompletingAchievement(_achievementGID);

        double _progress = ((double)noOfCompletedSteps / achievementTotalNoOfSteps) * 100f;

        // Reports progress for the achievement with global identifier
        NPBinding.GameServices.ReportProgressWithGlobalID(_achievementGID, _progress, (_status, _error) =>
        {
            if (_status)
            {
                Utilities.DebugLog(string.Format("Request to report progress of achievement with GID= {0} finished successfully.", _achievementGID));
                Utilities.DebugLog(string.Format("Percentage completed= {0}.", _progress));
            }
            else
            {
                Utilities.DebugLog(string.Format("Request to report progress of achievement with GID= {0} failed.", _achievementGID));
                Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));
            }
        });
    }

    /// <summary>
    /// Creates a leaderboard object capped at m_maxScoreResults entries, keeps it as
    /// m_curLeaderboard and also returns it.
    /// </summary>
    VoxelBusters.NativePlugins.Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
    {
        /// Create a leaderboard instance with given global identifier
        this.m_curLeaderboard = NPBinding.GameServices.CreateLeaderboardWithGlobalID(_leaderboardGID);
        // Set other properties
        this.m_curLeaderboard. MaxResults                        = this.m_maxScoreResults;
        return this.m_curLeaderboard;
    }

    /// <summary>
    /// Unlike progress reports, score reports do not check isAvailable; success or failure is only
    /// logged.
    /// </summary>
    static void ReportScoreWithGlobalID(string _leaderboardGID, int score)
    {
        // Adds score to leaderboard
        NPBinding.GameServices.ReportScoreWithGlobalID(_leaderboardGID, score, (_success, _error) =>
        {
            if (_success)
            {
                Utilities.DebugLog(string.Format("Request to report score to leaderboard with GID= {0} finished successfully.", _leaderboardGID));
                Utilities.DebugLog(string.Format("New score= {0}.", score));
            }
            else
            {
                Utilities.DebugLog(string.Format("Request to report score to leaderboard with GID= {0} failed.", _leaderboardGID));
                Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));
            }
        });
    }

    /// <summary>
    /// Opens the native view for the given ID over the all-time scope; the callback fires when the
    /// view is dismissed.
    /// </summary>
    public static void ShowLeaderBoard(string globalID)
    {
        Utilities.DebugLog("Sending request to show leaderboard view.ID: " + globalID);

        // set properties
        eLeaderboardTimeScope _timeScope = eLeaderboardTimeScope.ALL_TIME;

        // Show leaderboard
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(globalID, _timeScope, (_error) =>
        {
            Utilities.DebugLog("Leaderboard view dismissed.");
            Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));
        });
    }

    /// <summary>
    /// Opens the native achievements list; the callback only logs that it was dismissed.
    /// </summary>
    public static void ShowAchievement()
    {
        Utilities.DebugLog("Sending request to show achievements view.");

        // Show achievements
        NPBinding.GameServices.ShowAchievementsUI((_error) =>
        {
            Utilities.DebugLog("Achievements view dismissed.");
            Utilities.DebugLog(string.Format("Error= {0}.", _error.GetPrintableString()));
        });
    }

    /// <summary>
    /// Public entry point that forwards the value unchanged as a score for the given leaderboard.
    /// </summary>
    public static void SetLeaderBoardValue(string globalBoardID, int valueToSet)
    {
        ReportScoreWithGlobalID(globalBoardID, valueToSet);
    }
    /// <summary>
    /// Static, so every instance and the static report helpers share it; only Start and its sign-in
    /// callback set it.
    /// </summary>
    private static bool isAvailable = false;
}
