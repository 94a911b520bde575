/*
 * Drives the game with scripted "tap", "wait" and "show" commands through Play.Run and checks the
 * text it returns. That text holds screen dumps split by "== screen ==", label values and log
 * lines. Each test makes one prefs file with Play.NewPrefs and runs several scripts against it, so
 * a later run starts from what the earlier runs saved; this is how values kept after a restart are
 * checked. After Split, index 0 is the text before the first dump and index n is the nth "show",
 * so adding or removing a "show" in a script shifts every index after it.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Options, save and load, shop, customization and challenges, played from the start.</summary>
    public class MenuTests
    {
        const string Menu = "tap proceedFromTitle; wait 1";
        const string Debug = "tap OpenDebugConsole; wait 1";

        /// <summary>
        /// Gives n copies of the commands joined by "; ". For example, Repeat(3, "tap BUY") gives
        /// "tap BUY; tap BUY; tap BUY". An n of 0 gives an empty string, and a negative n makes
        /// Enumerable.Repeat throw.
        /// </summary>
        static string Repeat(int n, string commands) { return string.Join("; ", Enumerable.Repeat(commands, n)); }

        [Fact]
        public void OptionsSwitchLanguageAndVolumesMuteAndAreKept()
        {
            string prefs = Play.NewPrefs();
            // This script has five "show"s: the locked popup (1), options after the changes (2),
            // how-to-play (3), options again after the first BackToMenu (4), and the last popup
            // (5). Six SwitchSFXDown taps reach the "0" asserted for SFX, and six SwitchMusicUp
            // taps reach the "10" asserted for music.
            string output = Play.Run(prefs, Menu + "; tap ChallengesLocked; wait 0.5; show; tap HidePopupNew; tap GoToOptions; wait 1; "
                + "tap SwitchLanguage; " + Repeat(6, "tap SwitchSFXDown") + "; " + Repeat(6, "tap SwitchMusicUp") + "; show; "
                + "tap GoToHowToPlay; wait 1; show; tap BackToMenu; wait 1; show; tap BackToMenu; wait 1; tap ChallengesLocked; wait 0.5; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("content: \"CHALLENGES ARE STILL LOCKED. PLAY MORE LEVELS\"", output);
            Assert.Contains("_languageLabel: \"POLSKI\"", output);
            Assert.Contains("_musicLabel: \"10\"", output);
            Assert.Contains("_sfxLabel: \"0\"", output);
            // The indices below count the "show"s listed above, with screens[3] as how-to-play.
            string[] screens = output.Split("== screen ==");
            Assert.Contains("[BackToSettings]", screens[3]);
            Assert.Contains("[SwitchLanguage]", screens[4]);   // back from how-to-play goes to the options, then to the menu
            Assert.Contains("content: \"WYZWANIA SĄ JESZCZE ZABLOKOWANE. ZAGRAJ WIĘCEJ POZIOMÓW\"", Play.LastScreen(output));
            // Play.Log keeps only the log part of the output, so the popup sound is counted once
            // for the first popup. That popup opened before SFX went down.
            Assert.Equal(1, Play.Count(Play.Log(output), "sound: sound_18"));   // the second popup is silent at SFX 0

            // This is a second run on the same prefs. Its first "show" still has POLSKI and 10,
            // which proves both were saved. Eleven SwitchMusicDown taps from 10 is one more than
            // needed, and the label stays at "0".
            output = Play.Run(prefs, Menu + "; tap ChallengesLocked; wait 0.5; tap HidePopupNew; tap GoToOptions; wait 1; show; "
                + Repeat(11, "tap SwitchMusicDown") + "; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("_languageLabel: \"POLSKI\"", output);
            Assert.Contains("_musicLabel: \"10\"", output);
            Assert.Contains("_musicLabel: \"0\"", Play.LastScreen(output));
            Assert.Contains("sound: GameManager", output);   // the music
            // SFX was saved at 0, so no sound_ entry appears in this whole run.
            Assert.DoesNotContain("sound: sound_", output);

            // In a third run, music saved at 0 leaves no "sound:" line at all, not even the music.
            output = Play.Run(prefs, Menu + "; tap GoToOptions; wait 1; show");
            Assert.Contains("_musicLabel: \"0\"", output);
            Assert.DoesNotContain("sound:", output);
        }

        /// <summary>Plays level n from level select to its summary, tapping the numbers as they land (level 0, 36 points
        /// of ones, takes longest).</summary>
        static string WinLevel(int n, string taps)
        {
            // Level 0 starts through the tutorial and skips it. Any other n is picked by its grid
            // cell and started through both StartGame steps.
            string start = n == 0 ? "tap SelectLevel; wait 5; tap SkipTutorialFunction; wait 4"
                : "tap SelectLevel; wait 1; tap grid/" + n + "; tap StartGame; wait 1; tap StartGamePartTwo; wait 5";
            // The tile taps repeat in rounds, 38 for level 0 and 30 otherwise, and each round
            // first closes the special tutorial popup. The final "show" captures the summary.
            return Menu + "; " + start + "; " + Repeat(n == 0 ? 38 : 30, "wait 1; tap HidePopupSpecialTutorial; " + taps) + "; tap 111; wait 8; show";
        }

        [Fact]
        public void ProgressComesBackAfterRestartAndGoldStarsOpenTheNextGroup()
        {
            string prefs = Play.NewPrefs();
            // Winning levels 0 and 1 with only 1s and 2s must not bring the new-levels popup.
            foreach (int level in new[] { 0, 1 })
            {
                string won = Play.Run(prefs, WinLevel(level, "tap 1; tap 2; tap 1; tap 2"));
                Assert.DoesNotContain("Exception", won);
                Assert.Contains("summaryLabel: \"LEVEL COMPLETE\"", Play.LastScreen(won));
                Assert.DoesNotContain("NEW LEVELS", won);
            }
            // The third win, which also taps 3s, is where the new-levels popup is expected.
            string output = Play.Run(prefs, WinLevel(2, "tap 1; tap 2; tap 3; tap 1; tap 2; tap 3"));
            Assert.DoesNotContain("Exception", output);
            string summary = Play.LastScreen(output);
            Assert.Contains("caption: \"NEW LEVELS\"", summary);
            Assert.Contains("content: \"YOU HAVE UNLOCKED NEW LEVELS\"", summary);

            // This run has three "show"s: the menu (1), level select (2), and the screen after
            // tapping grid/4 (3).
            output = Play.Run(prefs, Menu + "; show; tap SelectLevel; wait 1; show; tap grid/4; wait 0.5; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("goldStar: \"12/208\"", screens[1]);
            Assert.Matches("currencyLabel: \"[1-9]\\d*\"", screens[1]);   // the coins the wins paid
            Assert.Contains("2/04 04 <goldenStar>", screens[2]);              // centred on the first level not played
            Assert.Contains("3/04 04 <silverStar>", screens[2]);
            Assert.Contains("[StartGame]", screens[3]);                       // level 5 (index 4) is open
            Assert.DoesNotContain("4/lockedText", screens[3]);
            // The check covers this whole later run, so a popup shown again on restart would fail
            // it.
            Assert.DoesNotContain("NEW LEVELS", output);                      // the popup came once
        }

        /// <summary>
        /// Reaches the shop after the debug console adds upgrades and two AddSilverStars. On a
        /// fresh save this leaves 20000 coins, as screens[2] in the next test shows.
        /// </summary>
        const string Rich = Debug + "; tap UnlockAllUpgrades; tap AddSilverStars; tap AddSilverStars; tap CloseDebugConsole; wait 1; tap GoToShop; wait 1";

        [Fact]
        public void ShopChargesRaisesTheTierAndKeepsIt()
        {
            string prefs = Play.NewPrefs();
            // The "show"s capture the item (1), the screen after declining (2), after the first
            // buy (3), after the second buy (4), and after a BUY tap with too few coins (5).
            string output = Play.Run(prefs, Menu + "; " + Rich + "; tap items/0; wait 1; show; tap BUY; tap AreYouSureNo; wait 1; show; "
                + "tap BUY; tap AreYouSureYes; wait 2; show; tap BUY; tap AreYouSureYes; wait 2; show; tap BUY; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("0/ulepszeniePrice ulepszeniePrice: \"3 000\"", screens[1]);
            Assert.Contains("aktualneDescription2: \"BASE: DROP SPEED +25%\"", screens[1]);
            Assert.Contains("currencyLabel: \"20000\"", screens[2]);          // confirmation declined
            // Here 20000 - 3000 = 17000, and after the next buy 17000 - 10000 = 7000.
            Assert.Contains("currencyLabel: \"17000\"", screens[3]);
            Assert.Contains("aktualneDescription2: \"LEVEL 1: DROP SPEED +40%\"", screens[3]);
            Assert.Contains("0/aktualneStar1 aktualneStar1 <_goldStarSprite>", screens[3]);
            Assert.Contains("ulepszeniePrice: \"10 000\"", screens[3]);
            Assert.Contains("currencyLabel: \"7000\"", screens[4]);
            Assert.Contains("ulepszeniePrice: \"35 000\"", screens[4]);
            Assert.DoesNotContain("[AreYouSureYes]", screens[5]);             // 7000 is too few for 35000

            // A new run checks that the tier and coins were kept. It then buys item 6 once, which
            // takes 7000 to 5000, and item 13 four times, which takes 5000 to 1000.
            output = Play.Run(prefs, Menu + "; tap GoToShop; wait 1; tap items/0; wait 1; show; tap HidePanel2; wait 1; tap items/6; wait 1; "
                + "tap BUY; tap AreYouSureYes; wait 2; tap HidePanel2; wait 1; show; tap items/13; wait 1; " + Repeat(4, "tap BUY; tap AreYouSureYes; wait 2") + "; show");
            Assert.DoesNotContain("Exception", output);
            string[] again = output.Split("== screen ==");
            Assert.Contains("currencyLabel: \"7000\"", again[1]);
            Assert.Contains("aktualneDescription2: \"LEVEL 2: DROP SPEED +55%\"", again[1]);
            Assert.Contains("currencyLabel: \"5000\"", again[2]);             // a consumable: 2000
            Assert.Contains("6/count count: \"1\"", again[2]);
            Assert.Contains("currencyLabel: \"1000\"", again[3]);             // item 13 is a consumable: 1000 each, no cap
            Assert.Contains("13/Conusmable_owned_count Conusmable_owned_count: \"4\"", again[3]);
        }

        [Fact]
        public void ShopRefusesLockedAndMaxedItems()
        {
            string prefs = Play.NewPrefs();
            // The "show"s capture the shop while item 0 is off (1), the popup for 0/mysterious
            // (2), the popup for 5/mysterious (3), the screen after three paid buys (4), and the
            // screen after a fourth attempt (5). Five AddSilverStars give the 50000 used in the
            // comment on screens[4].
            string output = Play.Run(prefs, Menu + "; tap GoToShop; wait 1; show; tap items/0; tap 0/mysterious; wait 0.5; show; tap HidePopupNew; "
                + "tap 5/mysterious; wait 0.5; show; tap HidePopupNew; tap BackToMenu; wait 1; " + Debug + "; tap UnlockAllUpgrades; "
                + Repeat(5, "tap AddSilverStars") + "; tap CloseDebugConsole; wait 1; tap GoToShop; wait 1; tap items/0; wait 1; "
                + Repeat(3, "tap BUY; tap AreYouSureYes; wait 2") + "; show; "
                + "tap BUY; tap AreYouSureYes; wait 2; show");
            Assert.DoesNotContain("Exception", output);
            // Tapping items/0 while it shows "(off)" is refused and logged instead of opening the
            // item.
            Assert.Contains("0 can't be tapped now", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("items/0 [0 (off)]", screens[1]);
            Assert.Contains("content: \"COMPLETE LEVEL 5 TO UNLOCK THIS\"", screens[2]);
            Assert.Contains("content: \"COMPLETE LEVEL 15 TO UNLOCK THIS\"", screens[3]);
            Assert.Contains("currencyLabel: \"2000\"", screens[4]);           // 50000 - 3000 - 10000 - 35000
            Assert.Contains("aktualneDescription2: \"LEVEL 3: DROP SPEED +65%\"", screens[4]);
            Assert.Contains("currencyLabel: \"2000\"", screens[5]);           // maxed: nothing more
        }

        [Fact]
        public void CustomizationRefusesLockedChoicesAndKeepsThemAfterRestart()
        {
            string prefs = Play.NewPrefs();
            // The "show"s capture the first view (1), the screen after taps on locked choices (2),
            // the view after unlocking all levels (3), and the new choices (4).
            string output = Play.Run(prefs, Menu + "; tap GoToCustomization; wait 1; show; tap _colorsView/2; tap _effectsView/1; wait 0.2; "
                + "tap _BgColorView/2; show; tap BackToMenu; wait 1; " + Debug + "; tap UnlockAllLevelsToFull; wait 1; tap GoToCustomization; wait 1; "
                + "show; tap _colorsView/2; tap _effectsView/3; wait 0.5; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("2/locked locked <padlock>", screens[1]);
            Assert.Contains("look: background RGBA(0.000, 0.000, 0.000, 1.000) skin skin_0, bar RGBA(1.000, 1.000, 1.000, 1.000) effect particles_0", screens[1]);
            // The effect stays particles_0 and the bar stays white, so the locked taps did not
            // apply. Background and skin did change.
            Assert.Contains("look: background RGBA(0.300, 0.100, 0.100, 1.000) skin skin_2, bar RGBA(1.000, 1.000, 1.000, 1.000) effect particles_0", screens[2]);
            Assert.DoesNotContain("locked <padlock>", screens[3]);
            string chosen = "look: background RGBA(0.300, 0.100, 0.100, 1.000) skin skin_2, bar RGBA(0.300, 1.000, 0.300, 1.000) effect particles_3";
            Assert.Contains(chosen, screens[4]);

            // A fresh run must show the same look string, so the choices were saved.
            output = Play.Run(prefs, Menu + "; tap GoToCustomization; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains(chosen, Play.LastScreen(output));
        }

        /// <summary>
        /// Opens the menu, unlocks every level through the debug console and closes the popup that
        /// follows. Scripts that start from this point all have challenges open.
        /// </summary>
        const string Unlocked = Menu + "; " + Debug + "; tap UnlockAllLevelsToFull; wait 1; tap HidePopupNew; wait 0.5";

        [Fact]
        public void ChallengesPlayWithTimerAndStarsThenNextAndBack()
        {
            string prefs = Play.NewPrefs();
            // The "show"s capture: the menu (1), after unlocking (2), the locked-challenge popup
            // (3), challenge 1 in play (4), its summary (5), challenge 2 in play (6), its summary
            // (7), and the challenge list (8).
            string output = Play.Run(prefs, Menu + "; show; " + Debug + "; tap UnlockAllLevelsToFull; wait 1; tap HidePopupNew; wait 0.5; show; "
                + "tap GoToStatiLevels; wait 1; tap _challengesPanel/1; wait 0.5; show; tap HidePopupNew; tap _challengesPanel/0; wait 10; show; "
                + "tap 1; tap 1; tap 4; tap 4; wait 6; show; tap NextStaticLevel; wait 20; show; tap 2; tap 2; tap 5; tap 5; tap 8; tap 8; wait 6; show; "
                + "tap BackToStatics; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("[ChallengesLocked]", screens[1]);
            Assert.DoesNotContain("[GoToStatiLevels]", screens[1]);
            Assert.Contains("[GoToStatiLevels]", screens[2]);                  // opened by the shop's unlock check
            Assert.Contains("content: \"GET 3 STARS IN THE PREVIOUS CHALLENGE FIRST\"", screens[3]);
            // The wait before the dump sets the tens digit of the timer. After 10 the timer reads
            // 00:0x, and after 20 it reads 00:1x in screens[6].
            Assert.Matches("_timeLabel: \"00:0[0-9]\"", screens[4]);
            Assert.Contains("tile 4 at (-0.67, -0.45)", screens[4]);
            Assert.Contains("summaryLabelStatic: \"LEVEL COMPLETE\"", screens[5]);
            Assert.Equal(3, Play.Count(screens[5], "<goldenPuchar>"));          // 10 points, 2 balance hits and the time bonus
            Assert.Matches("_timeBonusLabel: \"[1-9]\\d*\"", screens[5]);
            Assert.Contains("[NextStaticLevel]", screens[5]);
            Assert.Contains("_staticLevelLabel: \"2\"", screens[6]);
            Assert.Matches("_timeLabel: \"00:1[0-9]\"", screens[6]);
            Assert.Contains("_timeBonusLabel: \"0\"", screens[7]);
            Assert.Equal(2, Play.Count(screens[7], "<goldenPuchar>"));          // slow: the balance hits only
            Assert.DoesNotContain("[NextStaticLevel]", screens[7]);            // the next one needs three
            Assert.Contains("0/03 03 <_goldenStarSpriteStatics>", screens[8]);
            Assert.Contains("1/02 02 <_goldenStarSpriteStatics>", screens[8]);
            Assert.Contains("1/03 03 <_silverStarSpriteStatics>", screens[8]);
            Assert.Contains("2/lockedText lockedText <padlock>", screens[8]);

            // On restart the list must still show two gold stars, not three, for challenge 2.
            output = Play.Run(prefs, Menu + "; tap GoToStatiLevels; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string list = Play.LastScreen(output);
            Assert.Contains("1/02 02 <_goldenStarSpriteStatics>", list);
            Assert.DoesNotContain("1/03 03 <_goldenStarSpriteStatics>", list);
            Assert.Contains("2/lockedText lockedText <padlock>", list);
        }

        [Fact]
        public void ChallengeLostWhenTheBarPassesALine()
        {
            string prefs = Play.NewPrefs();
            // Wins challenges 1 and 2 as in the test above, then taps tiles 6, 9 and 3 in
            // challenge 3. The "show"s capture level 3 (1), its result (2), and the list (3).
            string output = Play.Run(prefs, Unlocked + "; tap GoToStatiLevels; wait 1; tap _challengesPanel/0; wait 10; tap 1; tap 1; tap 4; tap 4; wait 6; "
                + "tap NextStaticLevel; wait 10; tap 2; tap 2; tap 5; tap 5; tap 8; tap 8; wait 6; tap NextStaticLevel; wait 10; show; "
                + "tap 6; tap 9; tap 3; wait 7; show; tap BackToStatics; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string[] screens = output.Split("== screen ==");
            Assert.Contains("_staticLevelLabel: \"3\"", screens[1]);
            Assert.Contains("summaryLabelStatic: \"BALANCE LOST\"", screens[2]);   // three top tiles tip the bar past its line
            Assert.Contains("lostStatic <lost_en>", screens[2]);
            Assert.DoesNotContain("<goldenPuchar>", screens[2]);
            // A lost challenge leaves the next one open but gives it no star.
            Assert.Contains("2/0i 0i <challenge_2>", screens[3]);                 // still open, no stars
            Assert.DoesNotContain("2/01 01 <_goldenStarSpriteStatics>", screens[3]);
            Assert.Contains("3/lockedText lockedText <padlock>", screens[3]);
        }
    }
}
