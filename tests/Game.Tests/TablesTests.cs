using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The level tables of the scene: each regular level's special-drop scheme, doubled by item 6, must still be a
    /// scheme the spawner plays for a regular level.
    /// </summary>
    public class TablesTests
    {
        // Level 48 (scheme 5) with nothing tapped: the specials stay on the field. Alone it drops five; with item 6 bought
        // and switched on in the boosts panel, scheme 10 of a regular level drops ten, every second one wrapped, and none
        // of level 50's 30s and 50s.
        [Fact]
        public void ItemSixDoublesTheSpecialsOfAHighLevel()
        {
            string prefs = Play.NewPrefs();
            string setup = Play.Run(prefs, "tap proceedFromTitle; wait 1; tap OpenDebugConsole; wait 0.5; tap UnlockAllLevelsToFull; wait 0.5; "
                + "tap HidePopupNew; wait 1; tap OpenDebugConsole; wait 0.5; tap AddSilverStars; tap CloseDebugConsole; wait 1; show");
            Assert.DoesNotContain("Exception", setup);
            Assert.Contains("currencyLabel: \"10000\"", Play.LastScreen(setup));
            string level48 = "tap proceedFromTitle; wait 1; tap SelectLevel; wait 1" + string.Concat(Enumerable.Repeat("; tap ScrollLeft", 11))
                + string.Concat(Enumerable.Repeat("; tap ScrollRight", 9)) + "; tap grid/46; tap grid/47; tap grid/48; wait 1; tap StartGame; wait 1; ";
            string play = "tap StartGamePartTwo" + string.Concat(Enumerable.Repeat("; wait 1.5; tap HidePopupSpecialTutorial", 28)) + "; show";
            string item6 = "tap _boostsPanel/6; wait 1; tap ResolveClickBuy; wait 1; tap HidePopupBuy; wait 0.5; tap _boostsPanel/6; wait 0.5; ";

            string plain = Play.Run(prefs, level48 + play);
            string doubled = Play.Run(prefs, level48 + item6 + play);
            Assert.DoesNotContain("Exception", plain + doubled);
            string a = Play.LastScreen(plain), b = Play.LastScreen(doubled);
            Assert.Contains("_levelNumberLabel: \"49\"", b);
            Assert.Contains("consumablesGrid/hudItem6 hudItem6 <item_6>", b);
            Assert.Equal(5, Specials(a));
            Assert.Equal(0, Count(a, "[present]"));
            Assert.Equal(10, Specials(b));
            Assert.Equal(5, Count(b, "[present]"));
            Assert.Matches("tile 104 at", b);
            Assert.DoesNotMatch("tile (30|50) at", b);
        }

        static int Specials(string screen)
        {
            return Regex.Matches(screen, "  tile 1(02|04|06|07|12|13|16|17|18|19) at").Count;
        }

        static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }
    }
}
