using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Job 13: the power-up tiles (names 100-119) in levels started from the start. Which special drops when is fixed by
    /// the level's drop scheme and the seed, so each test names the level and seed that bring its tile: level 45 (scheme 5:
    /// a random special at 15 %, speed at 30 %, random ones at 45, 60 and 75 %), level 35 (scheme 4: speed at 20 %, then
    /// random ones of the first six kinds; with item 6 scheme 8: random ones from 8 %, every second one wrapped).
    /// </summary>
    public class PowerUpTests
    {
        const string Title = "tap proceedFromTitle; wait 1";
        const string Upgrades = "; tap OpenDebugConsole; wait 0.5; tap UnlockAllUpgrades; wait 0.5; tap HidePopupNew; tap AddSilverStars; tap CloseDebugConsole; wait 1";

        /// <summary>A save with every level open (debug console), so the tests can start the later levels.</summary>
        static string Unlocked(string more = "")
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, Title + "; tap OpenDebugConsole; wait 1; tap UnlockAllLevelsToFull; wait 0.5; tap HidePopupNew; wait 1" + more);
            Assert.DoesNotContain("Exception", output);
            return prefs;
        }

        /// <summary>From the menu: the level select, the arrows to the level, PLAY, the boosts panel (with the given taps), PLAY.</summary>
        static string Level(int n, string boosts = "")
        {
            string c = "tap SelectLevel; wait 1" + string.Concat(Enumerable.Repeat("; tap ScrollLeft", 11)) + string.Concat(Enumerable.Repeat("; tap ScrollRight", n / 5));
            for (int i = 1; i <= n % 5; i++) c += "; tap grid/" + (n / 5 * 5 + i);
            return c + "; wait 1; tap StartGame; wait 1; " + boosts + "tap StartGamePartTwo";
        }

        static float BarY(string screen)
        {
            return float.Parse(Regex.Match(screen, "bar y=(-?[0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        static string Run(string prefs, int seed, string commands)
        {
            string output = Play.Run(prefs, commands, ("GAME_SEED", seed.ToString()));
            Assert.DoesNotContain("Exception", output);
            return output;
        }

        // Speed 104 and slow 102 with no tier bought: the first one of each kind pauses the level under its popup (a tap
        // on the tile then does nothing); tapped, the effect applies at once with its floating label and buff icon, and
        // slow takes the place of speed in the buff grid.
        [Fact]
        public void SpeedAndSlowWithoutATierApplyAtOnce()
        {
            string output = Run(Unlocked(), 13, Title + "; " + Level(45) + "; wait 22; tap HidePopupSpecialTutorial; wait 4.5; show; tap 104; wait 0.1; show; "
                + "tap HidePopupSpecialTutorial; wait 0.5; tap 104; wait 0.1; show; wait 4; tap HidePopupSpecialTutorial; wait 0.3; show; tap 102; wait 0.1; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_titleText: \"SPEED UP\"", s[0]);
            Assert.Contains("tile 104 at", s[1]);                                   // tapped under the popup: still there
            Assert.DoesNotContain("_speedBuffIcon", s[1]);
            Assert.DoesNotContain("tile 104 at", s[2]);
            Assert.Contains("label label: \"SPEED UP\"", s[2]);
            Assert.Contains("_gridBuffs/_speedBuffIcon _speedBuffIcon <speedB_0>", s[2]);
            Assert.DoesNotContain("_SpecialLevelSelector_Speed/0", s[2]);           // no tier bought: no selector
            Assert.Contains("_gridBuffs/_speedBuffIcon", s[3]);                       // speed still runs when the slow comes
            Assert.Contains("label label: \"SLOW DOWN\"", s[4]);
            Assert.Contains("_gridBuffs/_slowBuffIcon _slowBuffIcon <slowB_0>", s[4]);
            Assert.DoesNotContain("_gridBuffs/_speedBuffIcon", s[4]);
        }

        // Bought tiers (shop, after the first speed and slow tiles were seen): each tile's "upgraded" popup shows once,
        // slow's as well as speed's, and tapping the tile opens its tier selector with the bought tiers open (a tap on
        // a locked tier does nothing); a picked tier applies, and with no pick the 4 s timer applies the bought tier.
        [Fact]
        public void BoughtTiersOpenTheSelectorAndBothUpgradedPopupsShow()
        {
            string prefs = Unlocked(Upgrades);
            string buy = "tap GoToShop; wait 1; tap items/0; wait 1; tap BUY; wait 1; tap AreYouSureYes; wait 1; tap HidePanel2; wait 1; "
                + "tap items/1; wait 1; tap BUY; wait 1; tap AreYouSureYes; wait 1; show";
            string output = Run(prefs, 13, Title + "; " + Level(45) + "; wait 22; tap HidePopupSpecialTutorial; wait 4.5; show; tap HidePopupSpecialTutorial; wait 0.5; tap 104; wait 4; show; "
                + "tap HidePopupSpecialTutorial; wait 0.3; tap TogglePause; wait 1; tap BackToLevels; wait 1; tap BackToMenu; wait 1; " + buy);
            string[] s = Play.Screens(output);
            Assert.Contains("_titleText: \"SPEED UP\"", s[0]);
            Assert.Contains("_titleText: \"SLOW DOWN\"", s[1]);
            Assert.Contains("currencyLabel: \"4000\"", s[2]);                      // two tiers at 3000 each

            output = Run(prefs, 13, Title + "; " + Level(45) + "; wait 23; show; tap HidePopupSpecialTutorial; wait 0.5; tap 104; wait 1.2; show; "
                + "tap _SpecialLevelSelector_Speed/3; tap _SpecialLevelSelector_Speed/1; wait 0.3; show; wait 7; show; tap HidePopupSpecialTutorial; wait 0.3; "
                + "tap 102; wait 1.2; show; wait 4; show");
            Assert.Contains("3 can't be tapped now", output);
            s = Play.Screens(output);
            Assert.Contains("_titleText: \"UPGRADED SPEED UP\"", s[0]);
            Assert.Contains("tile 104 at (0.66, 1.15) <speedB_1>", s[0]);         // the tile shows the bought tier
            Assert.Contains("_SpecialLevelSelector_Speed/1 [1]", s[1]);
            Assert.Contains("_SpecialLevelSelector_Speed/2 [2 (off)]", s[1]);
            Assert.Contains("_SpecialLevelSelector_Speed/timer timer <timer>", s[1]);
            Assert.DoesNotContain("_speedBuffIcon", s[1]);                          // nothing applies before the pick
            Assert.Contains("_gridBuffs/_speedBuffIcon _speedBuffIcon <speedB_1>", s[2]);
            Assert.DoesNotContain("_SpecialLevelSelector_Speed/0", s[2]);
            Assert.Contains("_titleText: \"UPGRADED SLOW DOWN\"", s[3]);
            Assert.Contains("_SpecialLevelSelector_Slow/1 [1]", s[4]);
            Assert.Contains("_gridBuffs/_slowBuffIcon _slowBuffIcon <slowB_1>", s[5]);   // the timer picked the bought tier
        }

        // Shake 117: the bar jitters while the buff runs (10 s at the base tier). A second shake tapped while the first
        // runs starts its own 10 s: the first one's end must not cut it short.
        [Fact]
        public void ShakeJittersTheBarAndASecondShakeRunsItsFullTime()
        {
            string output = Run(Unlocked(), 146, Title + "; " + Level(45) + "; wait 8.5; tap HidePopupSpecialTutorial; wait 7.3; tap HidePopupSpecialTutorial; "
                + "wait 5.8; tap HidePopupSpecialTutorial; wait 5.8; tap 117; wait 0.04; show; wait 0.04; show; wait 1.42; tap 117; wait 0.1; show; wait 9.1; show; "
                + "wait 1.3; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_gridBuffs/_shakeBuffIcon _shakeBuffIcon <upgradable11_0>", s[0]);
            Assert.Contains("label label: \"EARTHQUAKE\"", s[1]);
            Assert.Contains(s.Take(4), screen => Math.Abs(BarY(screen)) >= 0.01);     // nothing was scored: the shake moves it
            Assert.Contains("_gridBuffs/_shakeBuffIcon", s[2]);
            Assert.Contains("_gridBuffs/_shakeBuffIcon", s[3]);                      // 10.7 s after the first, 9.2 s after the second
            Assert.DoesNotContain("_gridBuffs/_shakeBuffIcon", s[4]);
        }

        // Shield 116: while it runs the bar stays between the lines (no unbalance) even when a tap pushes it past one.
        // A second shield tapped while the first runs starts its own 5 s: the first one's end must not cut it short.
        [Fact]
        public void ShieldHoldsTheBarAndASecondShieldRunsItsFullTime()
        {
            string output = Run(Unlocked(), 39, Title + "; " + Level(45) + "; wait 11.5; tap HidePopupSpecialTutorial; wait 7.3; tap HidePopupSpecialTutorial; "
                + "wait 2.3; tap 116; wait 3; tap 116; wait 0.1; tap 221; wait 1; show; tap 214; wait 2; show; wait 2.5; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_gridBuffs/_shieldBuffIcon _shieldBuffIcon <upgradable10_0>", s[0]);
            Assert.Contains("bar y=1.55 top=21 bottom=0", s[0]);                    // the bottom -21 (21 to the top) would take it to 2.10
            Assert.DoesNotContain("summaryLabel", s[0]);
            Assert.Contains("_gridBuffs/_shieldBuffIcon", s[1]);                      // 6.1 s after the first, 3.1 s after the second
            Assert.Contains("bar y=0.70 top=21 bottom=14", s[1]);
            Assert.DoesNotContain("_gridBuffs/_shieldBuffIcon", s[2]);
        }

        // Freeze 107: no tile drops while it runs and every tile on the field wears ice; both end together.
        [Fact]
        public void FreezeStopsTheDropUnderIce()
        {
            string output = Run(Unlocked(), 5, Title + "; " + Level(45) + "; wait 10; tap HidePopupSpecialTutorial; wait 0.3; tap 107; wait 0.1; show; wait 4; show; wait 1.5; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_gridBuffs/_freezeBuffIcon _freezeBuffIcon <freezeB_0>", s[0]);
            Assert.Contains("label label: \"FREEZE\"", s[0]);
            Assert.NotEmpty(Tiles(s[0]));
            Assert.All(Tiles(s[0]), t => Assert.EndsWith("[ice]", t));
            Assert.Equal(Tiles(s[0]).Length, Tiles(s[1]).Length);                    // nothing new dropped in 4 s
            Assert.DoesNotContain("[ice]", s[2]);
            Assert.DoesNotContain("_gridBuffs/_freezeBuffIcon", s[2]);
        }

        static string[] Tiles(string screen)
        {
            return screen.Split('\n').Where(l => l.StartsWith("  tile ")).ToArray();
        }

        // Light 106: while it runs, with the totals apart, only the tiles that would even them stay lit (a bottom 10 for a
        // top total 10 over the bottom one); the others, specials too, are dimmed.
        [Fact]
        public void LightDimsTheTilesThatWouldNotEvenTheTotals()
        {
            string output = Run(Unlocked(), 14, Title + "; " + Level(35) + "; wait 14.5; tap HidePopupSpecialTutorial; wait 4.3; tap HidePopupSpecialTutorial; wait 0.3; "
                + "tap 201; tap 11; tap 106; wait 0.2; show");
            string s = Play.Screens(output)[0];
            Assert.Contains("_gridBuffs/_lightBuffIcon _lightBuffIcon <lightBulb_0>", s);
            Assert.Contains("label label: \"HINT\"", s);
            Assert.Contains("top=11 bottom=1", s);
            Assert.Matches("tile 10 at \\(-?[0-9.]+, -[0-9.]+\\)\\n", s);            // the bottom 10: lit
            Assert.Matches("tile 13 at [^\\n]* dim", s);
            Assert.Matches("tile 14 at [^\\n]* dim", s);
            Assert.Matches("tile 104 at [^\\n]* dim", s);
        }

        // Extend 112: the lines move out while it runs (5 s at the base tier) and come back after.
        [Fact]
        public void ExtendMovesTheLinesOutAndBack()
        {
            string output = Run(Unlocked(), 3, Title + "; " + Level(35) + "; wait 14.5; tap HidePopupSpecialTutorial; wait 10.3; tap HidePopupSpecialTutorial; wait 0.3; "
                + "tap 112; wait 0.1; show; wait 3; show; wait 6; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_gridBuffs/_extendBuffIcon _extendBuffIcon <enlarge_0>", s[0]);
            Assert.Contains("label label: \"WIDER ZONE\"", s[0]);
            Assert.Contains("lines top=3.55 bottom=-3.55", s[1]);
            Assert.Contains("lines top=1.55 bottom=-1.55", s[2]);
            Assert.DoesNotContain("_extendBuffIcon", s[2]);
        }

        // Pet 118: a share of the number tiles on the field (a quarter at the base tier, rounded) is cleared, each with
        // its cleanup sound, and their points come off the dropped totals.
        [Fact]
        public void PetClearsAShareOfTheTiles()
        {
            string output = Run(Unlocked(), 22, Title + "; " + Level(45) + "; wait 8.2; tap HidePopupSpecialTutorial; wait 3.9; show; tap 118; wait 0.05; show");
            string[] s = Play.Screens(output);
            string[] before = Tiles(s[0]).Where(t => !t.StartsWith("  tile 118 ")).ToArray(), after = Tiles(s[1]);
            Assert.Contains(Tiles(s[0]), t => t.StartsWith("  tile 118 at"));
            Assert.Equal(6, before.Length);
            Assert.Contains("label label: \"CLEANER\"", s[1]);
            Assert.Equal(4, after.Length);                                          // 6 x 0.25 = 1.5, rounded to 2
            Assert.Contains("Removing 1.5 out of 6 runes.", output);
            Assert.Equal(2, Play.Count(output, "sound: sound_21"));
        }

        // Boosts that change the tiles: hidden numbers (the first tap only uncovers a tile), the lottery (a new tile
        // shuffles its look for 3 s under the lotto effect, then shows its own again) and mystery weights (the 108 shows
        // its weight, 3 here, and takes that many taps before the one that clears it).
        [Fact]
        public void HiddenLottoAndMysteryTiles()
        {
            string boosts = "tap a; wait 0.5; tap _boostsContainer/1; wait 0.5; tap b; wait 0.5; tap _boostsContainer/13; wait 0.5; tap c; wait 0.5; "
                + "tap _boostsContainer/12; wait 0.5; show; ";
            string output = Run(Unlocked(), 3, Title + "; " + Level(20, boosts) + "; wait 4; show; wait 2; show; tap 108; show; tap 108; show; tap 108; tap 108; show; "
                + "tap 108; wait 0.1; show; wait 2; show");
            string[] s = Play.Screens(output);
            Assert.Contains("_slotAname: \"HIDDEN NUMBERS\"", s[0]);
            Assert.Contains("_slotBname: \"LOTTERY\"", s[0]);
            Assert.Contains("_slotCname: \"MYSTERY WEIGHTS\"", s[0]);
            Assert.Contains("tile 108 at (-0.66, 1.00) <number_7> [loteriaEffect] [hidden]", s[1]);   // shuffling, covered
            Assert.Contains("tile 108 at (-0.66, 0.45) <waga_3> [hidden]", s[2]);                      // the lottery is over
            Assert.Contains("tile 108 at (-0.66, 0.45) <waga_3>\n", s[3]);                            // uncovered, weight kept
            Assert.Contains("tile 108 at (-0.66, 0.45) <waga_2>\n", s[4]);
            Assert.Contains("tile 108 at (-0.66, 0.45) <waga_0>\n", s[5]);
            Assert.DoesNotContain("tile 108", s[6]);
            Assert.Contains("tile 1 at (0.66, -0.45) [hidden]\n", s[7]);                              // its own look again
        }

        // Presents (item 6 bought and switched on in the boosts panel): every second special comes wrapped; the first tap
        // only opens it, with the first-time popup of what was inside; the next tap uses it (shrink 113: the lines
        // move in).
        [Fact]
        public void PresentOpensFirstThenItsTileWorks()
        {
            string item6 = "tap _boostsPanel/6; wait 1; tap ResolveClickBuy; wait 1; tap HidePopupBuy; wait 0.5; tap _boostsPanel/6; wait 0.5; ";
            string output = Run(Unlocked(Upgrades), 36, Title + "; " + Level(35, item6) + "; wait 7; tap HidePopupSpecialTutorial; wait 6; show; tap 113; wait 1.5; show; "
                + "tap HidePopupSpecialTutorial; wait 0.3; tap 113; wait 0.1; show; wait 3; show");
            string[] s = Play.Screens(output);
            Assert.Contains("consumablesGrid/hudItem6 hudItem6 <item_6>", s[0]);
            Assert.Contains("tile 113 at (0.66, -0.45) <shrink_0> unseen [present]", s[0]);
            Assert.Contains("tile 113 at (0.66, -0.45) <shrink_0>\n", s[1]);
            Assert.Contains("_titleText: \"NARROW ZONE\"", s[1]);
            Assert.Contains("lines top=1.55 bottom=-1.55", s[1]);
            Assert.Contains("_gridBuffs/_shrinkBuffIcon _shrinkBuffIcon <shrink_0>", s[2]);
            Assert.DoesNotContain("tile 113", s[2]);
            Assert.Contains("lines top=0.55 bottom=-0.55", s[3]);
        }

        // The lottery on a power-up tile: while it shuffles, the tile shows number sprites; when it ends
        // (upgradableNumber.CorrectSpriteAfterLotto) it shows the tier bought in the shop, here speed at tier 1.
        [Fact]
        public void LottoEndsOnTheBoughtTierSprite()
        {
            string prefs = Unlocked(Upgrades);
            Assert.Contains("currencyLabel: \"7000\"", Play.LastScreen(Run(prefs, 7, Title + "; tap GoToShop; wait 1; tap items/0; wait 1; tap BUY; wait 1; tap AreYouSureYes; wait 1; show")));
            string output = Run(prefs, 20, Title + "; " + Level(45, "tap a; wait 0.5; tap _boostsContainer/13; wait 0.5; ") + "; wait 9; tap HidePopupSpecialTutorial; wait 6; show; wait 3.5; show");
            string[] s = Play.Screens(output);
            Assert.Matches("tile 104 at [^\\n]* <number_\\d+> \\[loteriaEffect\\]", s[0]);
            Assert.Contains("tile 104 at (-2.00, -1.15) <speedB_1>\n", s[1]);
            Assert.Contains("tile 116 at (2.00, -0.45) <upgradable10_0>\n", s[1]);                      // shield: no tier bought
        }

        // Balance pieces: with "more balance tiles" (boost 3) some drops are a 101, which scores nothing and plays the
        // balance sound when tapped with the totals even; once the whole level has dropped, the closing 111 comes with
        // its first-time popup, and tapping it shows the balance label.
        [Fact]
        public void BalancePiecesScoreNothingAndTheClosingOneShowsItsLabel()
        {
            string output = Run(Unlocked(), 3, Title + "; " + Level(5, "tap a; wait 0.5; tap _boostsContainer/3; wait 0.5; ")
                + "; wait 20; tap HidePopupSpecialTutorial; wait 0.3; show; tap 101; wait 0.1; show; wait 15; show; tap HidePopupSpecialTutorial; wait 0.3; tap 111; wait 0.1; show");
            string[] s = Play.Screens(output);
            Assert.Contains("tile 101 at (-2.00, -1.15)", s[0]);
            Assert.DoesNotContain("tile 101 at (-2.00, -1.15)", s[1]);
            Assert.Contains("top=0 bottom=0 score=0", s[1]);
            Assert.Equal(2, Play.Count(output, "sound: sound_1\n"));                // the 101 with even totals, then the 111
            Assert.Contains("_titleText: \"BALANCE\"", s[2]);
            Assert.Contains("tile 111 at", s[2]);
            Assert.Contains("label label: \"BALANCE\"", s[3]);
            Assert.DoesNotContain("tile 111 at", s[3]);
        }

        // Challenge 3 (reached with three stars on challenges 0-2) holds a star 110 and a pair of bombs. The star, tapped,
        // shows its +1 label; each bomb ticks three times, goes off and pushes the bar, the two of them both ways, so
        // the bar comes back and the challenge can still be won.
        [Fact]
        public void StarAndBombsInAChallenge()
        {
            string reach = "tap GoToStatiLevels; wait 1; tap _challengesPanel/0; wait 10; tap 1; tap 1; tap 4; tap 4; wait 6; tap NextStaticLevel; wait 10; "
                + "tap 2; tap 2; tap 5; tap 5; tap 8; tap 8; wait 6; tap NextStaticLevel; wait 10; tap 3; tap 3; tap 6; tap 6; tap 9; tap 9; tap 3; tap 3; wait 6; tap NextStaticLevel";
            string output = Run(Unlocked(), 7, Title + "; " + reach + string.Concat(Enumerable.Repeat("; wait 0.25; show", 56))
                + "; tap 110; wait 0.1; show; tap 4; tap 4; tap 7; tap 7; wait 6; show");
            string[] s = Play.Screens(output);
            int laid = Array.FindIndex(s, x => x.Contains("tile 103 at (2.00, 0.45)") && x.Contains("tile 114 at (2.00, -0.45)"));
            Assert.True(laid >= 0, "the bombs are laid out");
            int gone = Array.FindIndex(s, laid, x => !x.Contains("tile 103") && !x.Contains("tile 114"));
            Assert.True(gone > laid, "then go off");
            Assert.Contains("_staticLevelLabel: \"4\"", s[laid]);
            Assert.Equal(6, Play.Count(output, "sound: sound_13\n"));               // three ticks each
            Assert.Equal(2, Play.Count(output, "sound: sound_12\n"));               // two explosions
            Assert.True(BarY(s[gone]) < -0.3f, "the bar is pushed");
            Assert.True(Math.Abs(BarY(s[55])) < 0.01f, "and comes back");
            Assert.Contains("label label: \"GWIAZDKA +1\"", s[56]);
            Assert.DoesNotContain("tile 110", s[56]);
            Assert.Contains("summaryLabelStatic: \"LEVEL COMPLETE\"", s[57]);
        }
    }
}
