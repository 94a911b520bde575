/*
 * Tests the tutorial and debug flows by running tap, wait and show scripts through Play.Run, then
 * checking the captured screens by index in the order of the script's show commands. Scripts are
 * built by joining the step constants below with "; ". Several tests call Play.Run a second time
 * with the same prefs string, and their assertions check that tutorial completion, currency,
 * unlocks and resets carry over into the next run.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 18 and 25: the first-launch tutorial, the mod and special tutorial popups, the debug console and the resets.</summary>
    public class TutorialTests
    {
        /// <summary>
        /// Every script begins here to get from the title screen to the menu.
        /// </summary>
        const string Menu = "tap proceedFromTitle; wait 1";
        /// <summary>
        /// On a first launch SelectLevel opens the tutorial, and this skips it. The first test in
        /// this class shows the run then lands in level 0.
        /// </summary>
        const string Skip = "tap SelectLevel; wait 5; tap SkipTutorialFunction; wait 6";
        // Ends the running level from the pause screen's debug console and waits for the summary.
        const string Complete = "tap TogglePause; wait 1; tap OpenDebugConsole; wait 1; tap DebugCompleteThisLevel; tap CloseDebugConsole; wait 5";
        /// <summary>
        /// Wins the current level, closes the summary popup and moves on to the next level. Four of
        /// these after Skip reach level 4.
        /// </summary>
        const string Next = Complete + "; tap HidePopupNew; tap NextLevel; wait 6";
        /// <summary>
        /// Same as Next, but with an extra StartGamePartTwo tap after NextLevel. The mod test
        /// switches to this form once the first mod has been unlocked.
        /// </summary>
        const string NextWithBoosts = Complete + "; tap HidePopupNew; tap NextLevel; wait 2; tap StartGamePartTwo; wait 6";

        /// <summary>
        /// Seven show commands capture the screens: 0 is the first popup, 1 is the board, 2 is the
        /// step 2 popup, 3 is the board after the refused tap, 4 is step 3, 5 is step 4 and the
        /// last is level 0.
        /// </summary>
        [Fact]
        public void TutorialPlaysThroughItsFourStepsToLevel0()
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, Menu + "; tap SelectLevel; wait 5; show; tap HideBasicTutorialPopup; wait 3; show"
                + "; tap 3; tap 5; tap 2; tap 3; wait 3; show"            // 3 glows until 2 is tapped; 5+2+3 balance
                + "; tap HideBasicTutorialPopup; wait 4; tap 4; show; tap 10; tap 6; tap 4; wait 3; show"
                + "; tap HideBasicTutorialPopup; wait 4; tap 1#1; tap 1; wait 3; show"
                + "; tap HideBasicTutorialPopupLast; wait 6; show");
            Assert.DoesNotContain("Exception", output);
            string step1 = Play.Screens(output)[0];
            Assert.Contains("Numbered tiles fall on both sides", step1);
            Assert.Contains("[SkipTutorialFunction]", step1);
            Assert.DoesNotContain("HideBasicTutorialPopupLast", step1);
            // Checks only the start of the position, so small float formatting changes still
            // match.
            Assert.Contains("tile 5 at (-0.66", Play.Screens(output)[1]);
            Assert.Contains("When both sides add up to the same sum", Play.Screens(output)[2]);
            Assert.Contains("score=11", Play.Screens(output)[2]);
            Assert.Contains("top=0 bottom=0 score=11", Play.Screens(output)[3]);   // the glowing 4 refused the tap
            string step3 = Play.Screens(output)[4];
            Assert.Contains("Tap a tile to remove it", step3);
            string step4 = Play.Screens(output)[5];
            Assert.Contains("Well done! You are ready for the first level.", step4);
            // The last step drops the skip button and uses its own close button, which leads into
            // level 0.
            Assert.DoesNotContain("[SkipTutorialFunction]", step4);
            Assert.Contains("[HideBasicTutorialPopupLast]", step4);
            string level0 = Play.LastScreen(output);
            // Level 0 shows the number 1 on its label.
            Assert.Contains("_levelNumberLabel: \"1\"", level0);
            Assert.Contains("_sumaLiczbLabel: \"36\"", level0);
            Assert.DoesNotContain("TUTORIAL", level0);
        }

        [Fact]
        public void SkipAndDebugCompleteWinLevel0WithAllStarsAndTheTutorialDoesNotReturn()
        {
            string prefs = Play.NewPrefs();
            // Screens: 0 is level 0 after the skip, 1 is the win summary and the last is the level
            // grid.
            string output = Play.Run(prefs, Menu + "; " + Skip + "; show; " + Complete + "; show; tap BackToLevels; wait 2; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("_sumaLiczbLabel: \"36\"", Play.Screens(output)[0]);
            string summary = Play.Screens(output)[1];
            Assert.Contains("summaryLabel: \"LEVEL COMPLETE\"", summary);
            // Counts the summary's star entries marked golden. All four must be gold.
            Assert.Equal(4, Regex.Matches(summary, @"summaryScreen/star\d star\d <goldenStar>").Count);
            string grid = Play.LastScreen(output);
            Assert.Contains("goldStar: \"4/208\"", grid);
            // Matches level 0's regular star entries in the grid, counting only those marked
            // golden.
            Assert.Equal(4, Regex.Matches(grid, @"0/0\d 0\d <goldenStar>").Count);
            Assert.Contains("silverStar: \"3/156\"", grid);   // master mode: DebugCompleteThisLevel's 7 stars = 4 gold + 3 master
            Assert.Equal(3, Regex.Matches(grid, @"0/m0\d m0\d <masterGreenStar>").Count);

            // Reuses the same prefs, so the skip must have been saved and level select must now
            // offer StartGame instead of the tutorial.
            string again = Play.Run(prefs, Menu + "; tap SelectLevel; wait 5; show");
            Assert.DoesNotContain("TUTORIAL", Play.LastScreen(again));
            Assert.Contains("[StartGame]", Play.LastScreen(again));
        }

        /// <summary>
        /// Screens: 0 and 1 are the two popups before level 4 starts, 2 is after they close, 3 is
        /// after winning level 4, 4 and 5 are the two popups after winning level 9, and 6 is after
        /// both are gone. The two popups dismissed before level 9's Complete are not captured.
        /// </summary>
        [Fact]
        public void ModTutorialPopupsShowBeforeAndAfterTheUnlockingLevelAndChain()
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, Menu + "; " + Skip + "; " + Next + "; " + Next + "; " + Next + "; " + Next
                + "; show; tap HidePopupModTutorial; wait 1; show; tap HidePopupModTutorial; wait 1; show"
                + "; " + Complete + "; show; tap HidePopupModTutorial; wait 1; tap NextLevel; wait 2; tap StartGamePartTwo; wait 6"
                + "; " + NextWithBoosts + "; " + NextWithBoosts + "; " + NextWithBoosts + "; " + NextWithBoosts
                + "; tap HidePopupModTutorial; wait 1; tap HidePopupModTutorial; wait 1; " + Complete
                + "; show; tap HidePopupModTutorial; wait 1; show; tap HidePopupModTutorial; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string before = Play.Screens(output)[0];             // level 4, not yet won
            Assert.Contains("_titleText: \"DOUBLE DROP\"", before);
            Assert.Contains("_subTitleText: \"NEW MOD\"", before);
            Assert.Contains("_descriptionText: \"Tiles fall two at a time.", before);
            string howTo = Play.Screens(output)[1];              // the same mod again, with how to unlock it
            Assert.Contains("_titleText: \"DOUBLE DROP\"", howTo);
            Assert.Contains("Get 3 stars on this level to unlock this mod.", howTo);
            // With both popups closed, the level's countdown is visible and no mod popup remains.
            Assert.DoesNotContain("PopupPanelModTutorial", Play.Screens(output)[2]);
            Assert.Contains("StartText3", Play.Screens(output)[2]);   // the countdown of level 4 goes on
            string won = Play.Screens(output)[3];
            Assert.Contains("_subTitleText: \"MOD UNLOCKED\"", won);
            Assert.Contains("_titleText: \"DOUBLE DROP\"", won);
            string first = Play.Screens(output)[4], second = Play.Screens(output)[5];   // level 9: mod 8, then mod 11
            Assert.Contains("<level_9>", first);
            Assert.Contains("_titleText: \"NEW LOOK\"", first);
            Assert.Contains("_mainIcon <item_13>", first);
            Assert.Contains("_titleText: \"MORE TILES\"", second);
            Assert.Contains("_subTitleText: \"MOD UNLOCKED\"", second);
            // Once the second popup at level 9 closes, no further mod popup is queued.
            Assert.DoesNotContain("PopupPanelModTutorial", Play.Screens(output)[6]);
        }

        /// <summary>
        /// In the first run the shop's question mark is refused before any upgrade is unlocked.
        /// After the debug console unlocks all upgrades, the second run opens the special
        /// tutorials.
        /// </summary>
        [Fact]
        public void ShopQuestionMarksOpenTheSpecialTutorialsOnceUpgradesAreUnlocked()
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, Menu + "; tap GoToShop; wait 1; tap 0/question; wait 1; show; tap BackToMenu; wait 1"
                + "; tap OpenDebugConsole; wait 1; tap UnlockAllUpgrades; wait 1; show; tap HidePopupNew; tap CloseDebugConsole; wait 1");
            Assert.DoesNotContain("Exception", output);
            // A refused tap is reported as text in the output, not as an exception.
            Assert.Contains("question can't be tapped now", output);
            Assert.DoesNotContain("PopupPanelSpecialTutorial", Play.Screens(output)[0]);
            Assert.Contains("caption: \"UPGRADES UNLOCKED\"", Play.Screens(output)[1]);

            // Second run: question 0 and question 11 each open their popup, and the last screen is
            // taken after the second popup is hidden.
            string again = Play.Run(prefs, Menu + "; tap GoToShop; wait 1; tap 0/question; wait 1; show; tap HidePopupSpecialTutorial; wait 1"
                + "; tap 11/question; wait 1; show; tap HidePopupSpecialTutorial; wait 1; show");
            Assert.DoesNotContain("Exception", again);
            string speed = Play.Screens(again)[0];
            Assert.Contains("_titleText: \"SPEED UP\"", speed);
            Assert.Contains("_subTitleText: \"SPECIAL TILE\"", speed);
            Assert.Contains("_descriptionText: \"Tiles drop faster for a while.\"", speed);
            Assert.Contains("_mainIcon <speedB_0>", speed);
            string quake = Play.Screens(again)[1];
            Assert.Contains("_titleText: \"EARTHQUAKE\"", quake);
            Assert.Contains("_mainIcon <upgradable11_0>", quake);
            Assert.DoesNotContain("PopupPanelSpecialTutorial", Play.LastScreen(again));
        }

        /// <summary>
        /// Screen 0 is the menu with the console open after adding currency and unhiding missions,
        /// screen 1 is after ShopUnlockAllLevels and the last is after UnlockAllLevelsToFull.
        /// </summary>
        [Fact]
        public void DebugConsoleActionsAreSavedAndShowOnGridShopAndMissions()
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, Menu + "; tap OpenDebugConsole; wait 1; tap AddSilverStars; tap DebugUnhideAllMissions; wait 1; show"
                + "; tap HidePopupNew; tap ShopUnlockAllLevels; wait 1; show; tap HidePopupNew; tap UnlockAllLevelsToFull; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("currencyLabel: \"10000\"", Play.Screens(output)[0]);
            Assert.Contains("WSZYSTKIE ZADANIA", Play.Screens(output)[0]);
            Assert.Contains("caption: \"LEVELS UNLOCKED\"", Play.Screens(output)[1]);
            Assert.DoesNotContain("_debugConsole/", Play.LastScreen(output));   // UnlockAllLevelsToFull closes the console

            // Second run on the same prefs. Screen 0 is the menu, 1 is the missions screen and the
            // last is the level grid.
            string again = Play.Run(prefs, Menu + "; show; tap GoToMissions; wait 1; show; tap BackToMenu; wait 1; tap SelectLevel; wait 2; show");
            Assert.DoesNotContain("Exception", again);
            Assert.Contains("currencyLabel: \"10000\"", Play.Screens(again)[0]);
            Assert.Contains("[Mission00]", Play.Screens(again)[1]);
            string grid = Play.LastScreen(again);
            // The tutorial does not return, even though it was never played or skipped in these
            // runs.
            Assert.DoesNotContain("TUTORIAL", grid);
            // The level prefix class [01] covers levels 0 and 1, so the count is the golden-star
            // entries on both levels.
            Assert.Equal(8, Regex.Matches(grid, @"[01]/0\d 0\d <goldenStar>").Count);
        }

        /// <summary>
        /// The same path is run before and after UnlockAllLevels. Only the final screen is checked,
        /// so it must show the level reached by ScrollRight and StartGame.
        /// </summary>
        [Fact]
        public void UnlockAllLevelsOpensALockedLevel()
        {
            string prefs = Play.NewPrefs();
            string toLevel5 = Skip + "; tap TogglePause; wait 1; tap BackToLevels; wait 2; tap ScrollRight; wait 1; tap StartGame; wait 6; show";
            string output = Play.Run(prefs, Menu + "; " + toLevel5 + "; tap BackToMenu; wait 1"
                + "; tap OpenDebugConsole; wait 1; tap UnlockAllLevels; wait 1; tap HidePopupNew; tap CloseDebugConsole; wait 1; " + toLevel5);
            Assert.DoesNotContain("Exception", output);
            // Label 6 is level index 5, because level 0 shows 1.
            Assert.Contains("_levelNumberLabel: \"6\"", Play.LastScreen(output));
        }

        /// <summary>
        /// The first run adds currency and unlocks levels. The second run checks that they
        /// persisted, then resets. The third run checks that the reset itself was saved.
        /// </summary>
        [Fact]
        public void ResetPlayerProgressClearsTheSaveAndTheGameStartsAfresh()
        {
            string prefs = Play.NewPrefs();
            Play.Run(prefs, Menu + "; tap OpenDebugConsole; wait 1; tap AddSilverStars; tap UnlockAllLevelsToFull; wait 1");
            string output = Play.Run(prefs, Menu + "; show; tap GoToOptions; wait 1; tap ResetPlayerProgress; wait 1; show"
                + "; tap HidePopupNew; tap BackToMenu; wait 1; tap SelectLevel; wait 5; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("currencyLabel: \"10000\"", Play.Screens(output)[0]);
            string reset = Play.Screens(output)[1];
            Assert.Contains("content: \"ALL PROGRESS HAS BEEN RESET\"", reset);
            Assert.Contains("currencyLabel: \"0\"", reset);
            Assert.Contains("Numbered tiles fall on both sides", Play.LastScreen(output));

            string again = Play.Run(prefs, Menu + "; show; tap GoToMissions; wait 1; show; tap BackToMenu; wait 1; tap SelectLevel; wait 5; show");
            Assert.DoesNotContain("Exception", again);
            Assert.Contains("currencyLabel: \"0\"", Play.Screens(again)[0]);
            // Unlike after DebugUnhideAllMissions, only Mission41 is listed and Mission00 is
            // hidden again.
            Assert.Contains("[Mission41]", Play.Screens(again)[1]);
            Assert.DoesNotContain("[Mission00]", Play.Screens(again)[1]);
            Assert.Contains("Numbered tiles fall on both sides", Play.LastScreen(again));
        }
    }
}
