using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Two saved games made once by playing: Base1 = a first launch that followed the entry mission to level 1 and won
    /// it; Base2 = then every mission revealed (debug console) and level 1 won again, which completes the balance
    /// mission (13) and the tap-the-tile mission (35, tile 1).
    /// </summary>
    public class MissionStates
    {
        public static readonly string PlayLevel0 = string.Concat(Enumerable.Repeat("tap 1; tap 111; tap HidePopupSpecialTutorial; wait 0.5; ", 72)) + "wait 5; ";
        public const string Replay0 = "tap SelectLevel; wait 1; tap ScrollLeft; wait 1; tap StartGame; wait 2; ";
        public readonly string Base1 = Play.NewPrefs(), Base2 = Play.NewPrefs();
        public readonly string FirstRun, SecondRun;

        public MissionStates()
        {
            FirstRun = Play.Run(Base1, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; show; tap Mission41; wait 4; "
                + "tap SkipTutorialFunction; wait 4; " + PlayLevel0 + "show; tap BackToLevels; wait 1; tap BackToMenu; wait 1; tap GoToMissions; wait 1; show");
            File.Copy(Base1, Base2);
            SecondRun = Play.Run(Base2, "tap proceedFromTitle; wait 1; tap OpenDebugConsole; wait 1; tap DebugUnhideAllMissions; wait 1; "
                + "tap HidePopupNew; tap CloseDebugConsole; wait 1; " + Replay0 + PlayLevel0 + "tap BackToLevels; wait 1; tap BackToMenu; wait 1; tap GoToMissions; wait 1; show");
        }
    }

    public class MissionTests : IClassFixture<MissionStates>
    {
        readonly MissionStates states;
        public MissionTests(MissionStates states) { this.states = states; }

        static void SetLevelStatus(string prefs, int level, string status)
        {
            File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l =>
            {
                if (!l.StartsWith("LevelSave\t")) return l;
                string[] s = Uri.UnescapeDataString(l.Substring(10)).Substring(1).Split(',');
                s[level] = status;
                return "LevelSave\t" + Uri.EscapeDataString("s" + string.Join(",", s));
            }).ToArray());
        }
        static string Pref(string prefs, string key)
        {
            string line = File.ReadAllLines(prefs).FirstOrDefault(l => l.StartsWith(key + "\t"));
            return line == null ? null : Uri.UnescapeDataString(line.Substring(key.Length + 1));
        }

        // Job 21: the missions screen shows the revealed missions with "n/max"; the entry mission leads to level 1,
        // winning it completes the entry mission and reveals the next ones, with the popups; ClaimReward pays, saves.
        [Fact]
        public void EntryMissionLeadsToLevelAndClaimPaysAndSaves()
        {
            string first = states.FirstRun;
            Assert.DoesNotContain("Exception", first);
            string[] screens = Play.Screens(first);
            Assert.Contains("_missionsGrid/Mission41 [Mission41]", screens[0]);
            Assert.Contains("Mission41/progress progress: \"0/1\"", screens[0]);
            Assert.DoesNotContain("Mission00", screens[0]);
            Assert.Contains("summaryLabel: \"LEVEL COMPLETE\"", screens[1]);
            Assert.Contains("_newMissionsPopup/label label: \"NEW MISSIONS\"", screens[1]);
            Assert.Contains("Mission08/progress progress: \"0/3\"", screens[2]);
            Assert.Contains("Mission00/progress progress: \"0/1\"", screens[2]);
            Assert.Contains("_missionsGrid/000 [000]", screens[2]);
            Assert.Contains("000/claim claim <claim_reward>", screens[2]);

            string prefs = Play.Copy(states.Base1);
            string claim = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; tap 000; wait 0.3; show; wait 3");
            Assert.DoesNotContain("Exception", claim);
            Assert.Contains("claim reward 41", claim);
            Assert.Contains("_newCoinsPopup/label label: \"+500\"", Play.LastScreen(claim));
            string again = Play.Run(prefs, "tap proceedFromTitle; wait 3; tap GoToMissions; wait 1; show");
            string screen = Play.LastScreen(again);
            Assert.Contains("currencyLabel: \"554\"", screen);
            Assert.DoesNotContain("[000]", screen);
            Assert.DoesNotContain("Mission41", screen);
            Assert.Contains("_missionsGrid/Mission00 [Mission00]", screen);
        }

        // Job 21: progress from play: balance hits (13) and taps on mission 35's tile complete them;
        // level completions count on mission 8.
        [Fact]
        public void ProgressFromPlayCompletesMissions()
        {
            string second = states.SecondRun;
            Assert.DoesNotContain("Exception", second);
            string screen = Play.LastScreen(second);
            Assert.Contains("Mission08/progress progress: \"1/3\"", screen);
            Assert.Contains("Mission12/progress progress: \"4/10\"", screen);
            Assert.Contains("000/progress progress: \"18/10\"", screen);   // level 0: 18 balance hits, the count is not clamped
            Assert.Contains("000/progress progress: \"5/5\"", screen);
            Assert.Contains("000/description description: \"TAP 5 TIMES THE TILE 1\"", screen);
        }

        // Job 21: ResolveClickOnMission goes where the mission names; choosing a bar colour completes mission 10 with
        // its popup (CompleteMissionWithAutoPopup): a locked colour (its level not won) is refused, an unlocked one
        // (level 2 given a star in the save) completes it.
        [Theory]
        [InlineData("Mission09", "upgradePanel/buy6 [buy6]")]
        [InlineData("Mission10", "_colorsView/1 [1]")]
        [InlineData("Mission36", "_challengesPanel/0 [0]")]
        [InlineData("Mission12", "levelsPanel/StartGame [StartGame]")]
        [InlineData("Mission21", "_hudContainer/TogglePause [TogglePause]")]
        [InlineData("Mission40", "open url: market://")]
        public void MissionTapGoesWhereItNames(string row, string expected)
        {
            string prefs = Play.Copy(states.Base2);
            if (row == "Mission10") SetLevelStatus(prefs, 1, "1");
            string extra = row == "Mission10" ? "tap _colorsView/2; wait 1; show; tap _colorsView/1; wait 1; show; " : "";
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; tap " + row + "; wait 2; show; " + extra);
            Assert.DoesNotContain("Exception", output);
            Assert.Contains(expected, output);
            if (row != "Mission10") return;
            string[] screens = Play.Screens(output);
            Assert.Contains("2/locked locked <padlock>", screens[1]);
            Assert.DoesNotContain("MISSION COMPLETED", screens[1]);
            Assert.Contains("_missionCompletedPopup/label label: \"MISSION COMPLETED\"", screens[2]);
        }

        // Jobs 21 and 24: a claimed daily mission goes on cooldown with its countdown; the rewarded video from the
        // watch-ad button and from the watch-video button (pressed while the next video still loads) each pay once;
        // the renewed missions stay renewed after a restart.
        [Fact]
        public void DailyCooldownAndEachVideoPaysOnce()
        {
            string prefs = Play.Copy(states.Base2);
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; tap 000; wait 0.3; show; tap 000; wait 1; show; "
                + "tap watchAd13; wait 1.2; tap watchVideo35; wait 5; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = Play.Screens(output);
            Assert.Contains("_newGoldenShamrocksPopup/label label: \"+1\"", screens[0]);
            Assert.Contains("Cooldown/timeCounter timeCounter: \"23:59:5", screens[1]);
            Assert.Contains("Cooldown/watchAd13 [watchAd13]", screens[1]);
            Assert.Contains("Cooldown/watchAd35 [watchAd35]", screens[1]);
            Assert.Equal(2, Play.Count(output, "ad: rewarded video shown"));
            Assert.Equal(2, Play.Count(output, "reward given"));
            Assert.DoesNotContain("Cooldown/", screens[2]);
            Assert.Contains("_missionsGrid/Mission35 [Mission35]", screens[2]);

            string again = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; show");
            Assert.DoesNotContain("Cooldown/", Play.LastScreen(again));
            Assert.Contains("Mission13/progress progress: \"0/10\"", Play.LastScreen(again));
        }

        // Job 21: at expiry a daily mission is renewed once (timedMission reads the wall clock, so the saved deadline
        // is set a few seconds ahead, and the run lasts longer than that in real time).
        [Fact]
        public void DailyMissionRenewsOnceAtExpiry()
        {
            string prefs = Play.Copy(states.Base2);
            Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; tap 000; wait 1");
            Assert.NotNull(Pref(prefs, "mission_cooldown_13"));
            string deadline = "s" + Convert.ToString(DateTime.Now.AddSeconds(3));
            File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.StartsWith("mission_cooldown_13\t") ? "mission_cooldown_13\t" + Uri.EscapeDataString(deadline) : l));
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; show; wait 500; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("Cooldown/timeCounter timeCounter: \"00:00:0", Play.Screens(output)[0]);
            Assert.Equal(1, Play.Count(output, "activating"));
            Assert.DoesNotContain("Cooldown/", Play.LastScreen(output));
        }

        // Job 21: random missions keep their details across restarts, and two or three boosts are drawn even when
        // fewer are unlocked.
        [Fact]
        public void RandomMissionsKeepTheirDetails()
        {
            string prefs = Play.Copy(states.Base2);
            string before = Play.LastScreen(states.SecondRun);
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; show");
            foreach (string row in new[] { "Mission30", "Mission31", "Mission32" })
            {
                string line = before.Split('\n').First(l => l.StartsWith(row + "/description"));
                Assert.Contains(line, Play.LastScreen(output));
            }
            Assert.Contains("description: \"TAP 5 TIMES THE TILE 1\"", Play.LastScreen(output));

            // Level 5 with 3 stars unlocks one boost; missions 31 and 32 draw their details anew.
            File.WriteAllLines(prefs, File.ReadAllLines(prefs).Where(l => !l.StartsWith("random_")));
            SetLevelStatus(prefs, 4, "3");
            string drawn = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap GoToMissions; wait 1; show");
            Assert.DoesNotContain("Exception", drawn);
            Assert.Contains("Mission31/description description: \"PLAY LEVEL", Play.LastScreen(drawn));
            Assert.Contains("Mission32/description description: \"PLAY LEVEL", Play.LastScreen(drawn));
            Assert.Equal("4", Pref(prefs, "random_boost1_31").Substring(1));

            // With all 52 levels open the tile drawn may be 51, capped to 50 (tile -25); the text names the capped tile.
            string all = Play.Run(Play.NewPrefs(), "tap proceedFromTitle; wait 1; tap OpenDebugConsole; wait 1; tap UnlockAllLevelsToFull; wait 0.5; "
                + "tap HidePopupNew; wait 0.5; tap OpenDebugConsole; wait 1; tap DebugUnhideAllMissions; wait 1; tap HidePopupNew; tap CloseDebugConsole; "
                + "wait 1; tap GoToMissions; wait 1; show", ("GAME_SEED", "1"));
            Assert.Contains("Mission35/description description: \"TAP 10 TIMES THE TILE -25\"", Play.LastScreen(all));
        }

        // Jobs 22-24: a won level posts its score and reports achievements; the summary's leaderboards button shows
        // the icon, a second tap opens the panel and stores the rank; a worse rank later brings the popup. The
        // interstitial at game over is followed by the summary.
        [Fact]
        public void LeaderboardsRankAndAchievements()
        {
            string prefs = Play.Copy(states.Base1);
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; " + MissionStates.Replay0 + MissionStates.PlayLevel0
                + "tap GoToLeaderboardsSummary; wait 0.6; show; tap _leaderboardsSummaryIcon; wait 1; show; tap ShowLeaderboards; "
                + "tap BackToMenu; wait 1; tap ShowAchievements; tap ShowLeaderboardsAll");
            Assert.DoesNotContain("Exception", output);
            string[] screens = Play.Screens(output);
            Assert.Contains("_leaderboardsSummaryIcon <leaderboards_icon>", screens[0]);
            Assert.Contains("_leaderboardsSummaryPanel/ShowLeaderboards [ShowLeaderboards]", screens[1]);
            Assert.Equal(1, Play.Count(output, "ad: interstitial shown"));
            Assert.Equal(1, Play.Count(output, "ad: interstitial closed"));
            Assert.Contains("summaryLabel: \"LEVEL COMPLETE\"", screens[0]);
            Assert.Equal(2, Play.Count(output, "leaderboard LEADERBOARD_ID_01: #1 local_player 54"));
            Assert.Contains("achievement ACHIEVEMENT_ID_01: 100", output);
            Assert.Contains("achievement ACHIEVEMENT_ID_30: 54", output);
            Assert.Contains("achievement ACHIEVEMENT_ID_31: 1", output);
            Assert.StartsWith("s1,", Pref(prefs, "positionSave"));

            string worse = Play.Run(prefs, "tap proceedFromTitle; wait 1; " + MissionStates.Replay0 + MissionStates.PlayLevel0
                + "tap GoToLeaderboardsSummary; wait 0.6; tap GoToLeaderboardsSummary; wait 1; show", ("GAME_OTHER_SCORES", "LEADERBOARD_ID_01=100"));
            Assert.DoesNotContain("Exception", worse);
            Assert.Contains("PopupPanelNew/content content: \"ANOTHER PLAYER HAS BEATEN YOUR SCORE ON LEVEL[F4B819] 1\"", Play.LastScreen(worse));
            Assert.StartsWith("s2,", Pref(prefs, "positionSave"));
        }

        // Jobs 3, 22, 23: signed out, the not-connected buttons show, ShowAchievements tries to sign in again, and no
        // score, rank or achievement is reported.
        [Fact]
        public void SignedOutSkipsAchievementsAndLeaderboards()
        {
            string prefs = Play.Copy(states.Base1);
            string output = Play.Run(prefs, "tap proceedFromTitle; wait 1; show; tap SignIn; " + MissionStates.Replay0 + MissionStates.PlayLevel0
                + "tap GoToLeaderboardsSummary; wait 0.6; tap GoToLeaderboardsSummary; wait 1; tap ShowLeaderboards", ("GAME_SIGNIN_REFUSE", "1"));
            Assert.DoesNotContain("Exception", output);
            string menu = Play.Screens(output)[0];
            Assert.Contains("_menuPanel/SignIn [SignIn]", menu);
            Assert.DoesNotContain("[ShowAchievements]", menu);
            Assert.Equal(3, Play.Count(output, "sign-in: refused"));
            Assert.DoesNotContain("leaderboard", Play.Log(output));
            Assert.DoesNotContain("achievement", Play.Log(output));
            Assert.StartsWith("s0,", Pref(prefs, "positionSave"));
        }
    }
}
