// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local player, and
// achievements and leaderboard scores kept in memory. Sign-in succeeds unless GAME_SIGNIN_REFUSE=1. Other players'
// scores come from GAME_OTHER_SCORES, e.g. "LEADERBOARD_ID_01=100,50;LEADERBOARD_ID_02=7". The UIs are written with
// Debug.Log, one line per entry. Google Play Games (stubs/GooglePlayGames) builds on Local.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;
        /// <summary>The platform the calls go to; Unity's own local one until another is activated.</summary>
        public static ISocialPlatform Active
        {
            // Active always starts as Local in this stub; Unity picks its default platform by
            // build target, for example Game Center on iOS.
            get { if (active == null) active = new Local(); return active; }
            set { active = value; }
        }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>
    /// A platform with no server: what is reported stays in memory. A board holds the local player's best
    /// score and the other players' scores GAME_OTHER_SCORES lists; rank = 1 + entries scoring higher.
    /// </summary>
    public class Local : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id { get { return "local_player"; } }
            public void Authenticate(Action<bool> callback)
            {
                // Unity's local platform signs in every time, while this stub can refuse sign-in.
                // A refused sign-in makes later reports answer false and LoadScores give an empty
                // array.
                authenticated = Environment.GetEnvironmentVariable("GAME_SIGNIN_REFUSE") != "1";
                Debug.Log(authenticated ? "sign-in: signed in as " + id : "sign-in: refused");
                if (callback != null) callback(authenticated);
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        readonly User user = new User();
        protected readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);
        readonly SortedDictionary<string, long> best = new SortedDictionary<string, long>(StringComparer.Ordinal);
        readonly Dictionary<string, List<long>> others = new Dictionary<string, List<long>>();

        public ILocalUser localUser { get { return user; } }

        /// <summary>Other players' scores, as the server holds them: GAME_OTHER_SCORES lists them per board.</summary>
        public Local()
        {
            string seed = Environment.GetEnvironmentVariable("GAME_OTHER_SCORES") ?? "";
            foreach (string board in seed.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = board.Split('=', 2);
                if (kv.Length < 2) continue;
                foreach (string v in kv[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
                    AddOtherScore(kv[0].Trim(), long.Parse(v.Trim(), CultureInfo.InvariantCulture));
            }
        }

        /// <summary>A report needs a signed-in player and an id; otherwise the callback gets false.</summary>
        protected bool Accept(string id, Action<bool> callback)
        {
            if (user.authenticated && !string.IsNullOrEmpty(id)) return true;
            if (callback != null) callback(false);
            return false;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!Accept(achievementID, callback)) return;
            double old;
            achievements.TryGetValue(achievementID, out old);
            achievements[achievementID] = Math.Max(old, progress);
            if (callback != null) callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Accept(board, callback)) return;
            long old;
            if (!best.TryGetValue(board, out old) || score > old) best[board] = score;
            if (callback != null) callback(true);
        }

        /// <summary>Another player's score on a board.</summary>
        void AddOtherScore(string board, long score)
        {
            if (!others.ContainsKey(board)) others[board] = new List<long>();
            others[board].Add(score);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback(user.authenticated ? Entries(leaderboardID) : new IScore[0]);
        }

        IScore[] Entries(string board)
        {
            List<Score> list = new List<Score>();
            long mine;
            if (best.TryGetValue(board, out mine)) list.Add(new Score { userID = user.id, value = mine });
            List<long> theirs;
            if (others.TryGetValue(board, out theirs))
                for (int i = 0; i < theirs.Count; i++) list.Add(new Score { userID = "other_player_" + (i + 1), value = theirs[i] });
            foreach (Score s in list) s.rank = 1 + list.Count(o => o.value > s.value);
            return list.OrderBy(s => s.rank).ToArray();
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("achievements: " + achievements.Count);
            foreach (KeyValuePair<string, double> a in achievements)
                Debug.Log("achievement " + a.Key + ": " + a.Value.ToString(CultureInfo.InvariantCulture));
        }

        public void ShowLeaderboardUI()
        {
            List<string> boards = best.Keys.Union(others.Keys).OrderBy(b => b, StringComparer.Ordinal).ToList();
            Debug.Log("leaderboards: " + boards.Count);
            foreach (string b in boards) ShowBoard(b);
        }

        protected void ShowBoard(string board)
        {
            IScore[] scores = Entries(board);
            if (scores.Length == 0) Debug.Log("leaderboard " + board + ": no scores");
            foreach (IScore s in scores) Debug.Log("leaderboard " + board + ": #" + s.rank + " " + s.userID + " " + s.value);
        }
    }
}
