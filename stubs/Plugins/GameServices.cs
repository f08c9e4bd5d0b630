// Stand-in for the Native Plugins game services (Game Center / Google Play Games): always
// available, signs in a local player, and keeps the achievement progress and leaderboard scores
// reported during this run only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins.GameServices;

namespace VoxelBusters.NativePlugins
{
    public enum eLeaderboardTimeScope
    {
        ALL_TIME
    }

    public class Achievement
    {
        public string GlobalIdentifier { get; private set; }
        public double PercentageCompleted { get; private set; }

        public bool Completed {
            get { return PercentageCompleted >= 100; }
        }

        public Achievement (string globalIdentifier, double percentageCompleted)
        {
            GlobalIdentifier = globalIdentifier;
            PercentageCompleted = percentageCompleted;
        }

        public override string ToString ()
        {
            return string.Format ("{0} {1}%{2}", GlobalIdentifier, PercentageCompleted, Completed ? " completed" : "");
        }
    }

    public class Leaderboard
    {
        public string GlobalIdentifier { get; private set; }
        public int MaxResults { get; set; }

        public Leaderboard (string globalIdentifier)
        {
            GlobalIdentifier = globalIdentifier;
        }
    }

    public class GameService
    {
        public LocalUser LocalUser { get; } = new LocalUser ();

        readonly Dictionary<string, double> progress = new Dictionary<string, double> ();
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>> ();

        /// <summary>
        /// Always true here, where the plug-in reports whether the platform's game service can be
        /// used.
        /// </summary>
        public bool IsAvailable ()
        {
            return true;
        }

        /// <summary>
        /// Answers with copies of the achievements reported so far in this run.
        /// </summary>
        public void LoadAchievements (Action<Achievement[], string> _onCompletion)
        {
            // Reads only this run's in-memory progress, where the plug-in loads the player's
            // achievements from the game service.
            Achievement[] _achievements = progress.Select (_pair => new Achievement (_pair.Key, _pair.Value)).ToArray ();
            Debug.Log ("GameServices: achievements loaded: " + _achievements.Length);
            Host.Later (() => _onCompletion (_achievements, null));
        }

        public int GetNoOfStepsForCompletingAchievement (string _achievementGID)
        {
            int _steps;
            return NPSettings.GameServices.AchievementSteps.TryGetValue (_achievementGID, out _steps) ? _steps : 1;
        }

        public void ReportProgressWithGlobalID (string _achievementGID, double _percentageCompleted, Action<bool, string> _onCompletion)
        {
            progress[_achievementGID] = _percentageCompleted;
            Debug.Log ("GameServices: achievement progress: " + new Achievement (_achievementGID, _percentageCompleted));
            Host.Later (() => _onCompletion (true, null));
        }

        public Leaderboard CreateLeaderboardWithGlobalID (string _leaderboardGID)
        {
            return new Leaderboard (_leaderboardGID);
        }

        public void ReportScoreWithGlobalID (string _leaderboardGID, long _score, Action<bool, string> _onCompletion)
        {
            if (!scores.ContainsKey (_leaderboardGID))
                scores[_leaderboardGID] = new List<long> ();
            scores[_leaderboardGID].Add (_score);
            Debug.Log (string.Format ("GameServices: score reported: {0} = {1}", _leaderboardGID, _score));
            Host.Later (() => _onCompletion (true, null));
        }

        /// <summary>
        /// Only prints this run's scores for the board, or an empty list when none were reported,
        /// where the plug-in opens the platform's leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUIWithGlobalID (string _leaderboardGID, eLeaderboardTimeScope _timeScope, Action<string> _onCompletion)
        {
            List<long> _scores;
            scores.TryGetValue (_leaderboardGID, out _scores);
            Debug.Log (string.Format ("GameServices: leaderboard shown: {0} ({1}) scores: [{2}]", _leaderboardGID, _timeScope, _scores == null ? "" : string.Join (", ", _scores)));
            Host.Later (() => _onCompletion (null));
        }

        public void ShowAchievementsUI (Action<string> _onCompletion)
        {
            Debug.Log ("GameServices: achievements shown: [" + string.Join (", ", progress.Select (_pair => new Achievement (_pair.Key, _pair.Value))) + "]");
            Host.Later (() => _onCompletion (null));
        }
    }
}

namespace VoxelBusters.NativePlugins.GameServices
{
    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// Signs in the local player and answers success on the next frame.
        /// </summary>
        public void Authenticate (Action<bool, string> _onCompletion)
        {
            Debug.Log ("GameServices: local player signed in");
            Host.Later (() => {
                IsAuthenticated = true;
                _onCompletion (true, null);
            });
        }

        public override string ToString ()
        {
            return "Local player, authenticated: " + IsAuthenticated;
        }
    }
}
