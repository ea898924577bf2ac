// Stand-in for the Google Play Games plug-in (sign-in and leaderboards): only the members this game calls; a local player, no service.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get { return Environment.UserName; } }

        /// <summary>
        /// Unlike the real plug-in, sign-in always succeeds at once without any service, and
        /// userName comes from the machine's user account.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public class PlayGamesScore : IScore
    {
        public long value;
        public string formattedValue { get { return value.ToString(); } }
        public string userID { get; set; }
        public int rank { get; set; }
    }

    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public PlayGamesLocalUser localUser { get; private set; } = new PlayGamesLocalUser();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration passed in is ignored here.
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long kept;
            if (!best.TryGetValue(board, out kept) || score > kept)
                best[board] = score;
            if (callback != null)
                callback(true);
        }

        // The board holds the local player alone: their best score, ranked first.
        public void LoadScores(string leaderboardId, Action<IScore[]> callback)
        {
            long score;
            callback(best.TryGetValue(leaderboardId, out score) ? new IScore[] { new PlayGamesScore { value = score, userID = localUser.userName, rank = 1 } } : new IScore[0]);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            long score;
            // Logs the local best score instead of opening the real leaderboard screen.
            Debug.Log("Leaderboard " + leaderboardId + ": " + (best.TryGetValue(leaderboardId, out score) ? "1. " + localUser.userName + " " + score : "no scores"));
        }
    }
}
