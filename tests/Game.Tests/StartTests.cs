/*
 * Starts the game on fresh prefs, taps past the title screen and checks that the menu with level
 * select replaces it and that no exception text appears.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void BootShowsTitleThenMenu()
        {
            string prefs = Play.NewPrefs();
            string output = Play.Run(prefs, "show; tap proceedFromTitle; wait 1; show");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("[proceedFromTitle]", output);
            string menu = Play.LastScreen(output);
            Assert.Contains("[SelectLevel]", menu);
            Assert.DoesNotContain("[proceedFromTitle]", menu);
        }
    }
}
