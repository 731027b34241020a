/*
 * Checks the opening screens: the logo's timed hand-off to the main menu, and how a pad joins as
 * the lead and leaves. Each test steps a fresh TestGame and reads the screen and private flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PaperCraft.Tests
{
    public class MenuTests
    {
        [Fact]
        public void LogoPassesAfterFiveSecondsToPressStart()
        {
            using (TestGame game = new TestGame())
            {
                // Sixty frames are one second at 60 frames a second; the logo must still show then
                // and give way to the main menu within six more seconds.
                game.Step(60);
                Assert.Equal(ScreenOptions.LOGO, game.Screen);
                game.StepUntil(() => game.Screen == ScreenOptions.MAIN_MENU, 6 * 60);
                Assert.False(game.Field<bool>("presskey"));
            }
        }

        [Fact]
        public void StartJoinsTheLeadAndBDropsIt()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead(PlayerIndex.Two);
                Assert.Equal(PlayerIndex.Two, Assert.Single(game.Players.PlayerList).Index);

                // The push comes from pad Two, so the menu follows the pad that joined.
                game.Press(PlayerIndex.Two, Buttons.None, 2, 2, new Vector2(0, -1));
                Assert.Equal(MainMenuOptions.HIGH_SCORES, game.Field<MainMenuOptions>("m_MainMenu"));

                game.Press(PlayerIndex.Two, Buttons.B);
                Assert.Empty(game.Players.PlayerList);
                Assert.False(game.Field<bool>("presskey"));
            }
        }
    }
}
