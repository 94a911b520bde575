using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Two saves. Prefs: from a fresh start the tutorial is skipped and levels 0 to 3 are won (debug console from
    /// the pause screen), level 4 (forced boost 4) is played then won with four stars, and Next level lands on level
    /// 5's boosts panel. FullPrefs: every level and boost open (debug console) and 10000 coins.
    /// </summary>
    public class BoostProgress
    {
        public readonly string Prefs = Play.NewPrefs(), FullPrefs = Play.NewPrefs();
        public readonly string Output, FullOutput;

        public BoostProgress()
        {
            FullOutput = Play.Run(FullPrefs, "tap proceedFromTitle; wait 1; tap OpenDebugConsole; wait 1; tap UnlockAllLevelsToFull; wait 1; "
                + "tap HidePopupNew; tap OpenDebugConsole; wait 1; tap AddSilverStars; tap CloseDebugConsole; wait 1");
            const string complete = "tap TogglePause; wait 1; tap OpenDebugConsole; wait 1; tap DebugCompleteThisLevel; tap CloseDebugConsole; wait 5";
            const string next = complete + "; tap HidePopupNew; tap NextLevel; wait 6; ";
            Output = Play.Run(Prefs, "tap proceedFromTitle; wait 1; tap SelectLevel; wait 5; tap SkipTutorialFunction; wait 6; " + next + next + next + next
                + "show; tap HidePopupModTutorial; wait 1; tap HidePopupModTutorial; wait 3; show; " + complete
                + "; show; tap HidePopupModTutorial; wait 1; tap HidePopupNew; tap NextLevel; wait 2; show");
        }
    }

    public class BoostTests : IClassFixture<BoostProgress>
    {
        readonly BoostProgress progress;
        public BoostTests(BoostProgress progress) { this.progress = progress; }

        /// <summary>Taps the numbered tiles as they come (and closes the special-tile popups) for the given rounds.</summary>
        internal static string TapTiles(int rounds, bool hideModPopups)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < rounds; i++)
                sb.Append("; tap 1; tap 2; tap 3; tap 4; tap 5; tap 6; tap HidePopupSpecialTutorial").Append(hideModPopups ? "; tap HidePopupModTutorial" : "").Append("; wait 0.3");
            return sb.ToString();
        }

        /// <summary>A copy of the save with every level and boost open and 10000 coins; ToBoosts opens level 0's boosts panel.</summary>
        string FullUnlock()
        {
            Assert.DoesNotContain("Exception", progress.FullOutput);
            return Play.Copy(progress.FullPrefs);
        }
        const string ToBoosts = "tap proceedFromTitle; wait 1; tap SelectLevel; wait 1; tap StartGame; wait 1; ";

        static int Label(string screen, string name)
        {
            return int.Parse(Regex.Match(screen, name + ": \"(-?\\d+)\"").Groups[1].Value);
        }

        [Fact]
        public void ForcedBoostOnLevel4PlaysAndItsUnlockOpensSlotA()
        {
            string output = progress.Output;
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Equal(4, s.Length);
            // Level 4 skips the boosts panel (its mod tutorial shows instead) and plays with boost 4: the first spawn
            // drops two tiles at once.
            Assert.Contains("_titleText: \"DOUBLE DROP\"", s[0]);
            Assert.DoesNotContain("_boostsPanel", s[0]);
            Assert.Equal(2, Regex.Matches(s[1], "^  tile ", RegexOptions.Multiline).Count);
            Assert.Contains("_subTitleText: \"MOD UNLOCKED\"", s[2]);
            // Level 5 opens the boosts panel: slot a open with a new badge, b and c still to earn.
            Assert.Contains("_boostsPanel/a [a] a <item_12>", s[3]);
            Assert.Contains("a/new new <new_badge>", s[3]);
            Assert.Contains("_boostsPanel/b [b] b <hidden_v4_foreground>", s[3]);
            Assert.Contains("_boostsPanel/c [c] c <hidden_v4_foreground>", s[3]);
            Assert.Contains("[SetLastUsedBoosts]", s[3]);
            Assert.DoesNotContain("[SetRandomBoosts]", s[3]); // one unlocked boost is not enough to draw from
        }

        [Fact]
        public void LockedSlotsAndBoostsAreRefusedAndLastUsedBoostComesBack()
        {
            string prefs = Play.Copy(progress.Prefs);
            string output = Play.Run(prefs, ToBoosts + "tap b; wait 0.5; show; tap HidePopupNew; tap a; wait 0.5; tap _boostsContainer/8; wait 0.5; show; "
                + "tap HidePopupNew; tap _boostsContainer/4; wait 1; show; tap StartGamePartTwo; wait 4; tap TogglePause; wait 0.5; "
                + "tap _pauseContainer/BackToLevels; wait 1; tap StartGame; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("content: \"COMPLETE LEVEL 15 TO UNLOCK THIS\"", s[0]);
            Assert.Contains("content: \"GET 4 STARS ON LEVEL 10 TO UNLOCK THIS\"", s[1]);
            Assert.Contains("8/lock lock <padlock>", s[1]);
            Assert.Contains("_boostsPanel/a [a] a <slot_open>", s[1]);
            Assert.Contains("_boostsPanel/a [a] a <item_9>", s[2]);
            Assert.Contains("_slotAname: \"DOUBLE DROP\"", s[2]);
            Assert.Contains("_currentBoostMultiplayerLabel: \"150% ([73a149]+50%[ffffff])\"", s[2]);
            // Next start: the last used boost is put back although slots b and c are still locked.
            Assert.Contains("_boostsPanel/a [a] a <item_9>", s[3]);
            Assert.Contains("_slotAname: \"DOUBLE DROP\"", s[3]);
        }

        [Fact]
        public void SlotsHoldBoostsWithTheirExclusionsAndTheMultiplierAddsUp()
        {
            string prefs = FullUnlock();
            string output = Play.Run(prefs, ToBoosts + "tap a; tap _boostsContainer/4; wait 1; tap b; wait 0.5; show; tap _boostsContainer/5; "
                + "tap _boostsContainer/10; wait 0.5; tap c; wait 0.5; show; tap _boostsContainer/14; tap a; wait 0.5; show; tap _boostsContainer/6; wait 3; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("_currentBoostMultiplayerLabel: \"150% ([73a149]+50%[ffffff])\"", s[0]);
            Assert.Contains("[4 (off)]", s[0]);
            Assert.Contains("[5 (off)]", s[0]);
            Assert.Contains("[6 (off)]", s[0]);
            Assert.Contains("5 can't be tapped now", output);
            Assert.Contains("_boostsPanel/b [b] b <item_15>", s[1]);
            Assert.Contains("[2 (off)]", s[1]);
            // Reopening slot a takes boost 4 out: 5 and 6 are free again; 14 in c bars 15.
            Assert.Contains("_boostsPanel/c [c] c <item_19>", s[2]);
            Assert.Contains("[15 (off)]", s[2]);
            Assert.Contains("[5]", s[2]);
            Assert.Contains("[6]", s[2]);
            Assert.Contains("_boostsPanel/a [a] a <slot_open>", s[2]);
            // 6 (+200%), 10 (+100%), 14 (-50%).
            Assert.Contains("_boostsPanel/a [a] a <item_11>", s[3]);
            Assert.Contains("_currentBoostMultiplayerLabel: \"350% ([73a149]+250%[ffffff])\"", s[3]);
        }

        [Theory]
        [InlineData("4", 2, "36")]
        [InlineData("5", 3, "36")]
        [InlineData("6", 4, "36")]
        [InlineData("11", 1, "54 ([73a149]+18[ffffff])")]
        public void BoostsChangeHowLevelZeroDrops(string boost, int firstSpawn, string total)
        {
            string prefs = FullUnlock();
            string output = Play.Run(prefs, ToBoosts + "tap a; tap _boostsContainer/" + boost + "; tap StartGamePartTwo; wait 3.2; show");
            Assert.DoesNotContain("Exception", output);
            string screen = Play.LastScreen(output);
            Assert.Equal(firstSpawn, Regex.Matches(screen, "^  tile ", RegexOptions.Multiline).Count);
            Assert.Contains("_sumaLiczbLabel: \"" + total + "\"", screen);
        }

        [Fact]
        public void RandomBoostsStayHiddenAndAReRollKeepsItsColumnBoost()
        {
            string prefs = FullUnlock();
            // With the fixed seed the first roll is 2, 6, 12 and the re-roll 4, 9, 15: the re-rolled boost 4 must
            // still drop two tiles at once although boost 6 of the first roll sat in slot b when it was picked.
            string output = Play.Run(prefs, ToBoosts + "tap SetRandomBoosts; wait 0.5; show; tap SetRandomBoosts; tap StartGamePartTwo; wait 3.2; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            foreach (string slot in new[] { "a", "b", "c" }) Assert.Contains("_boostsPanel/" + slot + " [" + slot + "] " + slot + " <slot_random>", s[0]);
            Assert.Contains("_slotAname: \"???\"", s[0]);
            Assert.Contains("_currentBoostMultiplayerLabel: \"???\"", s[0]);
            Assert.Equal(2, Regex.Matches(s[1], "^  tile ", RegexOptions.Multiline).Count);
        }

        [Fact]
        public void ConsumablesAreBoughtToggledChargedAndRefusedWithTooFewCoins()
        {
            string prefs = FullUnlock();
            string output = Play.Run(prefs, ToBoosts + "tap _boostsPanel/6; wait 0.5; show; tap ResolveClickBuy; tap ResolveClickBuy; wait 2; show; "
                + "tap HidePopupBuy; wait 0.5; tap _boostsPanel/13; wait 0.5; " + string.Concat(Enumerable.Repeat("tap ResolveClickBuy; ", 7)) + "wait 2; show; "
                + "tap HidePopupBuy; wait 0.5; tap _boostsPanel/7; wait 0.5; show; tap BuyPopupBackground; wait 0.5; "
                + "tap _boostsPanel/6; tap buttonContainer/BackToLevels; wait 1; tap StartGame; wait 1; tap _boostsPanel/6; tap _boostsPanel/6; tap _boostsPanel/6; wait 0.5; show; tap StartGamePartTwo; wait 3; show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Play.Screens(output);
            Assert.Contains("view6/ulepszeniePrice ulepszeniePrice: \"2 000\"", s[0]);
            Assert.Contains("view6/Conusmable_owned_count Conusmable_owned_count: \"0\"", s[0]);
            Assert.Equal(10000, Label(s[0], "currencyLabel"));
            Assert.Contains("view6/Conusmable_owned_count Conusmable_owned_count: \"2\"", s[1]);
            Assert.Equal(6000, Label(s[1], "currencyLabel"));
            // Item 13 costs 1000: six are bought, the seventh is refused at 0 coins.
            Assert.Contains("view13/Conusmable_owned_count Conusmable_owned_count: \"6\"", s[2]);
            Assert.Equal(0, Label(s[2], "currencyLabel"));
            // The lifebuoy's window only shows it: no buy button.
            Assert.Contains("view7/icon", s[3]);
            Assert.DoesNotContain("[ResolveClickBuy]", s[3]);
            // Turned on, then off by backing out of the panel; three taps: on, off, on. Only item 6 is in use.
            Assert.Equal(1, Regex.Matches(s[4], "inUse inUse <checkmark>").Count);
            Assert.Contains("count6/inUse", s[4]);
            Assert.Equal(2, Label(s[4], "count6"));
            Assert.Equal(6, Label(s[4], "count13"));
            Assert.Contains("consumablesGrid/hudItem6 hudItem6 <item_6>", s[5]);
            Assert.DoesNotContain("hudItem13", s[5]);

            // Charged when the level started, and saved.
            string again = Play.Run(prefs, ToBoosts + "show");
            Assert.Equal(1, Label(Play.LastScreen(again), "count6"));
            Assert.Equal(6, Label(Play.LastScreen(again), "count13"));
        }

        [Fact]
        public void ShamrocksDoubleEveryBalanceAndExtraSpecialsDropWithItemSix()
        {
            string prefs = FullUnlock();
            string plainPrefs = Play.Copy(prefs);
            string play = "tap StartGamePartTwo; wait 3" + TapTiles(100, false) + "; wait 2; show";
            string plain = Play.Run(plainPrefs, ToBoosts + play);
            string both = Play.Run(prefs, ToBoosts + "tap _boostsPanel/8; wait 0.5; tap ResolveClickBuy; tap HidePopupBuy; wait 0.5; tap _boostsPanel/9; wait 0.5; "
                + "tap ResolveClickBuy; tap HidePopupBuy; wait 0.5; tap _boostsPanel/8; tap _boostsPanel/9; " + play);
            Assert.DoesNotContain("Exception", plain + both);
            Assert.Contains("LEVEL COMPLETE", Play.LastScreen(plain));
            Assert.Contains("LEVEL COMPLETE", Play.LastScreen(both));
            int plainBonus = Label(Play.LastScreen(plain), "summaryBalanceHitsCount");
            Assert.True(plainBonus > 0);
            Assert.Equal(2 * plainBonus, Label(Play.LastScreen(both), "summaryBalanceHitsCount"));

            // Level 5 drops one special (a speed tile); item 6 doubles it, the second one a slow tile.
            string specials = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap SelectLevel; wait 1; tap ScrollRight; wait 1; tap StartGame; wait 1; "
                + "tap _boostsPanel/6; wait 0.5; tap ResolveClickBuy; tap HidePopupBuy; wait 0.5; tap _boostsPanel/6; tap StartGamePartTwo; wait 3"
                + string.Concat(Enumerable.Repeat("; tap 1; tap 2; tap 3; tap 4; tap 5; tap 6; tap HidePopupSpecialTutorial; wait 0.25; show", 60)));
            Assert.DoesNotContain("Exception", specials);
            Assert.Contains("tile 104 at", specials);
            Assert.Contains("tile 102 at", specials);
        }
    }
}
