/*
 * Plays the game end to end through Play.Run: each test builds one command script from the shared
 * fragments and helpers below, runs it in a fresh process, then splits what was printed into
 * screens, one per "show", and asserts on their lines by index. No test here passes an environment
 * override, so every run uses seed 7, and the counts and positions asserted depend on it. Some
 * tests run a second process on the same save to see what was persisted. Play.Copy branches a save
 * so that two outcomes start from the same state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Level select, a level from start to summary, losing, the lifebuoy, pause, endless and level 50.</summary>
    public class PlayTests
    {
        // A first launch: the tutorial is skipped and level 0 (tiles of value 1, top and bottom in turn) starts.
        const string Level0 = "tap proceedFromTitle; wait 1; tap SelectLevel; wait 5; tap SkipTutorialFunction; wait 2";
        // Every level open with all stars (debug console), then the level select, centred on level 0.
        const string AllOpen = "tap proceedFromTitle; wait 1; tap OpenDebugConsole; wait 0.5; tap UnlockAllLevelsToFull; wait 0.5; "
            + "tap HidePopupNew; wait 0.5; tap SelectLevel; wait 2";
        // Level 0 left untouched until every tile has landed (the first closing balance tile shows its popup).
        const string Level0Landed = "wait 50; tap HidePopupSpecialTutorial; wait 1";

        /// <summary>
        /// Joins n copies with "; ", which Play.Run turns into one command per line; Times(2, "tap
        /// 1") gives "tap 1; tap 1".
        /// </summary>
        static string Times(int n, string commands) { return string.Join("; ", Enumerable.Repeat(commands, n)); }
        /// <summary>
        /// One scroll moves the level select five levels, as these tests rely on: Scroll(1) from
        /// level 0 starts level 5 (label "6"), and Scroll(10) reaches level 50 (label "51").
        /// </summary>
        static string Scroll(int n) { return Times(n, "tap ScrollRight; wait 0.3"); }
        /// <summary>Taps the oldest tile each time: tops and bottoms alternate, so level 0 stays balanced to the end.</summary>
        static string WinLevel0() { return Times(40, "tap 1; wait 1.2; tap HidePopupSpecialTutorial") + "; wait 5; show"; }
        /// <summary>With all of level 0 landed (top, bottom, top...), 1#k is the next top tile each time.</summary>
        static string TapTops(int n) { return string.Join("; ", Enumerable.Range(0, n).Select(k => "tap 1#" + k + "; wait 0.3")); }
        /// <summary>
        /// Counts only lines that begin with exactly two spaces and "tile ", using a multiline
        /// anchor; a screen with no field gives 0.
        /// </summary>
        static int Tiles(string screen) { return Regex.Matches(screen, @"^  tile ", RegexOptions.Multiline).Count; }
        /// <summary>
        /// Keeps just the play state, the field line and the tile lines, so that two screens can be
        /// compared while overlays such as the pause title differ.
        /// </summary>
        static string Field(string screen)
        {
            // Lines keep their order, so equal results mean the same tiles in the same places with
            // the same bar and totals.
            return string.Join("\n", screen.Split('\n').Where(l => l.StartsWith("field:") || l.StartsWith("  tile ")));
        }

        [Fact]
        public void LevelSelectShowsStarsCountersAndLocksLevelsOutOfReach()
        {
            // Screens in order: s[0] is the win summary printed by WinLevel0, s[1] the level
            // select, s[2] the page after one ScrollRight, where the StartGame tap is refused,
            // s[3] back after ScrollLeft, and s[4] the menu.
            string output = Play.Run(Play.NewPrefs(), Level0 + "; " + WinLevel0()
                + "; tap BackToLevels; wait 2; show; tap ScrollRight; wait 1; show; tap StartGame; tap ScrollLeft; wait 1; show; tap BackToMenu; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            // s[0] is skipped because it is the summary, not part of the level select.
            string levels = s[1], locked = s[2], back = s[3], menu = s[4];
            Assert.Contains("0/04 04 <goldenStar>", levels);
            Assert.Contains("0/m02 m02 <masterGreenStar>", levels);
            Assert.Contains("1/01 01 <silverStar>", levels);
            Assert.Contains("1/new_level_label new_level_label: \"NEW\"", levels);
            // Counts after one win of level 0: its four gold stars out of 208 on offer.
            Assert.Contains("goldStar: \"4/208\"", levels);
            Assert.Contains("silverStar: \"2/156\"", levels);
            // Equals the 54 points scored on the win; the replay test below relies on coins
            // following the score.
            Assert.Contains("currencyLabel: \"54\"", levels);
            Assert.Contains("[StartGame] StartGame", levels);
            // Five to the right of level 1: level 6 needs 12 gold stars; its art is hidden and PLAY is off.
            Assert.Contains("6/lockedText lockedText: \"EARN 8 MORE STARS TO UNLOCK\"", locked);
            Assert.DoesNotContain("6/01", locked);
            Assert.DoesNotContain("grid/1 ", locked);
            Assert.Contains("[StartGame (off)]", locked);
            // Searched in the whole output rather than one screen, since the refusal is a message,
            // not part of a screen.
            Assert.Contains("StartGame can't be tapped now", output);
            // Level 0 is centred again after scrolling back.
            Assert.Contains("grid/0 [0]", back);
            Assert.Contains("[StartGame] StartGame", back);
            Assert.Contains("_startButtonSprite <level_1>", menu);
        }

        [Fact]
        public void StartGameGoesThroughTheBoostsPanelAndTheCountdownToSpawning()
        {
            // Screens: s[0] the boosts panel after PLAY, s[1] the level select after backing out,
            // s[2] the panel with slot A set to hidden numbers, s[3] the countdown 1 s after the
            // second PLAY, s[4] play 3 s later.
            string output = Play.Run(Play.NewPrefs(), AllOpen + "; " + Scroll(1) + "; wait 1; tap StartGame; wait 1; show; tap BackToLevels; wait 1; show; "
                + "tap StartGame; wait 1; tap a; wait 0.5; tap _boostsContainer/1; wait 0.5; show; tap StartGamePartTwo; wait 1.5; show; wait 3; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("[StartGamePartTwo]", s[0]);
            Assert.Contains("_boostsPanel/a [a]", s[0]);
            Assert.Contains("levelsPanel/StartGame [StartGame]", s[1]);
            Assert.DoesNotContain("[StartGamePartTwo]", s[1]);
            Assert.Contains("_slotAname: \"HIDDEN NUMBERS\"", s[2]);
            Assert.Contains("_currentBoostMultiplayerLabel: \"150%", s[2]);
            Assert.Contains("StartText3/child0 child0 <level_5>", s[3]);
            // The countdown is still running, so nothing has dropped yet.
            Assert.Equal(0, Tiles(s[3]));
            Assert.Contains("_levelNumberLabel: \"6\"", s[4]);
            Assert.True(Tiles(s[4]) > 0);
        }

        [Fact]
        public void TapsAddToTheTotalsMoveTheBarAndEqualTotalsPayTheBalanceBonus()
        {
            // Each tap takes the oldest tile, so taps alternate top and bottom.
            string output = Play.Run(Play.NewPrefs(), Level0 + "; wait 4; tap 1; wait 1; show; tap 1; show; " + Times(6, "tap 1; wait 1.2") + "; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            // One top tile of value 1 tilts the bar to 0.10.
            Assert.Contains("field: bar y=0.10 top=1 bottom=0 score=1", s[0]);
            // The second tap evens the totals, which reset: 1 + 1 + a bonus of 1 gives 3.
            Assert.Contains("top=0 bottom=0 score=3", s[1]);
            Assert.Contains("label: \"BONUS\\n+1\"", s[1]);
            // Six more taps are three more even pairs of 3 points each: 3 + 9 = 12.
            Assert.Contains("score=12", s[2]);
            Assert.Contains("scoreCounter: \"12\"", s[2]);
            Assert.Contains("_hudContainer/star1 star1 <goldenStar>", s[2]);
            Assert.Contains("_hudContainer/star2 star2 <silverStar>", s[2]);
        }

        [Fact]
        public void WinShowsTheSummarySavesTheStarsAndOpensTheNextLevel()
        {
            string output = Play.Run(Play.NewPrefs(), Level0 + "; " + WinLevel0() + "; tap NextLevel; wait 4; show; tap TogglePause; wait 0.5; tap RestartLevel; wait 4; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("summaryLabel: \"LEVEL COMPLETE\"", s[0]);
            Assert.Contains("summarySumOfNumbersCount: \"36/36\"", s[0]);
            // 36 tiles of value 1 make 18 even pairs; at 1 + 1 + bonus 1 each, that is 18 x 3 =
            // 54.
            Assert.Contains("summaryScoreCounter: \"54\"", s[0]);
            Assert.Contains("summaryScreen/star4 star4 <goldenStar>", s[0]);
            Assert.Contains("summaryScreen/m02 m02 <masterGreenStar>", s[0]);
            Assert.Contains("summaryScreen/m03 m03 <masterSilverStar2>", s[0]);
            Assert.Contains("_NextStarCount: \"(MASTER STAR) 72\"", s[0]);
            Assert.Contains("[NextLevel]", s[0]);
            Assert.Contains("_levelNumberLabel: \"2\"", s[1]);
            // The next level has a larger total, so its tiles differ from level 0's.
            Assert.Contains("_sumaLiczbLabel: \"40\"", s[1]);
            Assert.True(Tiles(s[1]) > 0);
            Assert.Contains("_levelNumberLabel: \"2\"", s[2]);
            // Restarting from pause keeps the level but clears the score.
            Assert.Contains("score=0", s[2]);
        }

        [Fact]
        public void CoinsOfAReplayedWinAreKeptAfterARestart()
        {
            // The replay raises no stars; the player leaves without starting another level.
            string prefs = Play.NewPrefs();
            // Both wins are on level 0 with the same save; the second adds no stars, since it only
            // matches the first.
            string output = Play.Run(prefs, Level0 + "; " + WinLevel0() + "; tap RestartLevel; wait 4; " + WinLevel0() + "; tap BackToLevels; wait 1");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("summaryScoreCounter: \"54\"", Play.LastScreen(output));
            // A second process reads the save written by the first, so 108 = 54 + 54 shows that
            // the replay's coins were stored.
            string again = Play.Run(prefs, "tap proceedFromTitle; wait 1; show");
            Assert.Contains("currencyLabel: \"108\"", Play.LastScreen(again));
        }

        [Theory]
        [InlineData("unbalance", "BALANCE LOST")]
        [InlineData("overflow", "A TILE FELL OFF")]
        public void LosingShowsTheLossOnTheSummary(string how, string label)
        {
            // Unbalance: every top tile in turn lifts the bar past its line. Overflow: three top tiles beside the tall
            // pile (the closing balance tile on top) lift the bar, which pushes that pile past y 4.9; the tile that fell
            // off turns red and grey. The summary comes 1.5 s after the loss, once the interstitial (shown then, closed a
            // second later) has closed.
            string taps = how == "unbalance" ? TapTops(18) : "tap 1#2; tap 1#3; tap 1#4";
            // The first show, 1 s after the taps, catches the field before the summary; the
            // second, 5 s later, shows the summary.
            string output = Play.Run(Play.NewPrefs(), Level0 + "; " + Level0Landed + "; " + taps + "; wait 1; show; wait 5; show");
            Assert.DoesNotContain("Exception", output);
            string summary = Play.LastScreen(output);
            Assert.Contains("summaryLabel: \"" + label + "\"", summary);
            Assert.Contains("summaryScreen/lost lost <lost_en>", summary);
            Assert.Contains("summaryScreen/star1 star1 <silverStar>", summary);
            Assert.Contains("summaryScoreCounter: \"0\"", summary);
            // Both ways of losing land on the same counts, since nothing was scored.
            Assert.Contains("_NextStarCount: \"9\"", summary);
            // Only the overflow marks the fallen tile as both grey and red.
            if (how == "overflow") Assert.Matches("  tile \\d+ at [^\\n]* \\(GreyScale\\) red", Play.Screens(output)[0]);
        }

        [Fact]
        public void LifebuoyContinuesOnceAndDecliningStillLetsTheNextLevelSpawn()
        {
            // A lifebuoy (item 7) is the reward of mission 25 (three master stars), which level 4's first finish reveals.
            string prefs = Play.NewPrefs();
            // Debug-completes level 4 and the level after it, then opens the missions screen; the
            // "+1" popup confirms the lifebuoy was granted.
            string setup = Play.Run(prefs, AllOpen + "; " + Scroll(1) + "; tap grid/4; wait 1; tap StartGame; wait 5; "
                + "tap TogglePause; wait 1; tap OpenDebugConsole; wait 1; tap DebugCompleteThisLevel; wait 5; tap CloseDebugConsole; "
                + "tap NextLevel; wait 1; tap StartGamePartTwo; wait 5; "
                + "tap TogglePause; wait 1; tap OpenDebugConsole; wait 1; tap DebugCompleteThisLevel; wait 5; tap CloseDebugConsole; "
                + "tap BackToLevels; wait 1; tap BackToMenu; wait 1; tap GoToMissions; wait 1; tap 000; wait 1; show");
            Assert.Contains("_newGuardsPopup/label label: \"+1\"", Play.LastScreen(setup));
            // The copy is taken before the lifebuoy is spent, so the decline branch starts from
            // the same save with the lifebuoy still held.
            string declinePrefs = Play.Copy(prefs);
            // Goes back to level 0 (the decline branch's next level reads "2") and loses it by
            // unbalancing with eighteen top tiles.
            string lose = "tap proceedFromTitle; wait 1; tap SelectLevel; wait 2; tap ScrollLeft; wait 1; tap StartGame; wait 1; tap StartGamePartTwo; wait 1; "
                + Level0Landed + "; " + TapTops(18) + "; wait 3; show";

            // s[0] is the loss popup, s[1] the field right after the lifebuoy, s[2] four seconds
            // later.
            string use = Play.Run(prefs, lose + "; tap GameOverKoloRatunkoweUse; wait 0.5; show; wait 4; show");
            Assert.DoesNotContain("Exception", use);
            string[] s = Play.Screens(use);
            Assert.Contains("PopupPanelKolo/_kolo_Count _kolo_Count: \"1\"", s[0]);
            Assert.Contains("[GameOverYes]", s[0]);
            Assert.DoesNotContain("summaryLabel", s[0]);
            Assert.Contains("field: bar y=", s[1]);
            // Continuing clears the field without a summary, and spawning resumes.
            Assert.Equal(0, Tiles(s[1]));
            Assert.DoesNotContain("summaryLabel", s[2]);
            Assert.True(Tiles(s[2]) > 0);
            string after = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap SelectLevel; wait 2; tap StartGame; wait 1; show");
            // A fresh run shows the lifebuoy count at 0, so using it was saved.
            Assert.Contains("7/count7 count7: \"0\"", Play.LastScreen(after));

            // s[0] is the loss popup again; declining leads to the summary in s[1], then the next
            // level in s[2].
            string decline = Play.Run(declinePrefs, lose + "; tap GameOverYes; wait 3; show; tap NextLevel; wait 1; tap StartGamePartTwo; wait 6; show");
            Assert.DoesNotContain("Exception", decline);
            s = Play.Screens(decline);
            Assert.Contains("summaryLabel: \"BALANCE LOST\"", s[1]);
            Assert.Contains("_levelNumberLabel: \"2\"", s[2]);
            Assert.True(Tiles(s[2]) > 0);
        }

        [Fact]
        public void PauseStopsTheGameAndBackToLevelsQuitsWithoutASummary()
        {
            // Quitting from pause ends the run (GameOver 666) once the interstitial shown 1.5 s later has closed (2.5 s).
            string output = Play.Run(Play.NewPrefs(), Level0 + "; wait 4; tap TogglePause; wait 0.5; show; wait 3; tap 1; show; "
                + "tap TogglePause; wait 2; show; tap TogglePause; wait 0.5; tap BackToLevels; wait 3; show; tap StartGame; wait 5; show");
            // s[0] paused, s[1] still paused after 3 s and a tap, s[2] resumed, s[3] back at the
            // level select, s[4] level 0 restarted.
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("pauseScreen/pauseTitle pauseTitle <pause_title>", s[0]);
            Assert.Contains("_pauseContainer/BackToLevels [BackToLevels]", s[0]);
            Assert.True(Tiles(s[0]) > 0);
            // Equal fields show that neither time nor a tap changes anything while paused.
            Assert.Equal(Field(s[0]), Field(s[1]));
            Assert.Contains("score=0", s[1]);
            // After resuming, tiles move again, so the field differs.
            Assert.NotEqual(Field(s[1]), Field(s[2]));
            Assert.DoesNotContain("pauseTitle", s[2]);
            Assert.Contains("levelsPanel/StartGame [StartGame]", s[3]);
            Assert.DoesNotContain("summaryLabel", s[3]);
            // Quitting leaves no field and no summary behind.
            Assert.DoesNotContain("field:", s[3]);
            Assert.Contains("_levelNumberLabel: \"1\"", s[4]);
            Assert.True(Tiles(s[4]) > 0);
        }

        [Fact]
        public void EndlessAdvancesStagesUntilALossEndsTheRun()
        {
            // Twenty taps carry the run into a second stage. Then forty idle stretches of 3 s,
            // each closing any popup, let tiles pile up until one falls off.
            string output = Play.Run(Play.NewPrefs(), AllOpen + "; " + Scroll(11) + "; wait 1; show; tap StartGame; wait 4; "
                + Times(20, "tap 1; wait 1.5") + "; show; " + Times(40, "wait 3; tap HidePopupSpecialTutorial") + "; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            // Eleven scrolls reach the last page, which has no right arrow.
            Assert.DoesNotContain("[ScrollRight]", s[0]);
            Assert.Contains("_levelNumberLabel: \"2\"", s[1]);
            string summary = s[2];
            Assert.Contains("summaryLabel: \"A TILE FELL OFF\"", summary);
            Assert.Contains("summaryLevelIcon <level_51>", summary);
            // An endless loss offers no next level, and the score must be above zero.
            Assert.DoesNotContain("[NextLevel]", summary);
            Assert.Matches("summaryScoreCounter: \"[1-9][0-9]*\"", summary);
        }

        [Fact]
        public void Level50DropsItsThirtiesAndFifties()
        {
            // Sixty idle seconds on level 50 (label "51") let its drops build up without a tap.
            string output = Play.Run(Play.NewPrefs(), AllOpen + "; " + Scroll(10) + "; wait 1; tap StartGame; wait 4; "
                + Times(40, "wait 1.5; tap HidePopupSpecialTutorial") + "; show");
            Assert.DoesNotContain("Exception", output);
            string field = Play.LastScreen(output);
            Assert.Contains("_levelNumberLabel: \"51\"", field);
            // The pattern needs "tile " right before the number, so 130 or 300 do not count as a
            // 30.
            Assert.Equal(4, Regex.Matches(field, @"tile 30 at").Count);
            Assert.Equal(2, Regex.Matches(field, @"tile 50 at").Count);
        }

        [Fact]
        public void Level19DropsSlowerThanTheLevelsAroundIt()
        {
            // Level 19 sets a spawn interval multiplier of 1.25 (base 1.5 s).
            string output = Play.Run(Play.NewPrefs(), AllOpen + "; " + Scroll(4) + "; tap grid/19; wait 1; tap StartGame; wait 1; tap StartGamePartTwo; "
                + Times(80, "wait 0.1; show"));
            Assert.DoesNotContain("Exception", output);
            // Eighty screens 0.1 s apart give the tile count over about 8 s of spawning.
            int[] counts = Play.Screens(output).Select(Tiles).ToArray();
            // An index where the count rises marks a spawn; only the first three rises are kept.
            int[] spawns = Enumerable.Range(1, counts.Length - 1).Where(i => counts[i] > counts[i - 1]).Take(3).ToArray();
            // Fails here, rather than on an index, when fewer than three spawns were seen.
            Assert.Equal(3, spawns.Length);
            // Uses the larger of the two gaps; rises at 5, 24 and 43 give 19 x 0.1 = 1.9 s.
            double gap = Math.Max(spawns[1] - spawns[0], spawns[2] - spawns[1]) * 0.1;
            // 1.5 x 1.25 = 1.875 s fits, while the plain 1.5 s base falls below 1.8.
            Assert.InRange(gap, 1.8, 9.9);
        }
    }
}
