// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the platform the game activates as
// Social.Active. No network: sign-in, achievements and scores are Unity's local platform (stubs/UnityEngine/Social.cs),
// plus incremental achievements and the per-board leaderboard UI.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;
        PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance
        {
            get { if (instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build()); return instance; }
        }

        /// <summary>Starts a client session with nothing signed in or reported.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Adds steps to an incremental achievement.</summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!Accept(achievementID, callback)) return;
            double old;
            achievements.TryGetValue(achievementID, out old);
            achievements[achievementID] = old + steps;
            if (callback != null) callback(true);
        }

        /// <summary>One board's entries; an empty id shows every board, as the real client does.</summary>
        public void ShowLeaderboardUI(string leaderboardID)
        {
            if (string.IsNullOrEmpty(leaderboardID)) ShowLeaderboardUI();
            else ShowBoard(leaderboardID);
        }
    }
}
