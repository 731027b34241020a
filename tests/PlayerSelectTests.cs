/*
 * Drives a test game through player selection: the lead pad joins and opens the new-game screen, a
 * second pad joins and changes its ship colour with the stick, and Start is tried before and after
 * both pads are ready.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PaperCraft.Tests
{
    public class PlayerSelectTests
    {
        [Fact]
        public void TwoPadsJoinReadyAndStartAMissionInTheirColours()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead(PlayerIndex.One);
                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.NEW_GAME);

                game.Press(PlayerIndex.Three, Buttons.A, 2, 20);
                // Pad Three lands second in PlayerList after pad One.
                Assert.Equal(new[] { PlayerIndex.One, PlayerIndex.Three }, game.Players.PlayerList.ConvertAll(p => p.Index));
                Color first = game.Players.PlayerList[1].ShipColor;
                // Pushing the stick right with no button gives pad Three a new colour, still
                // distinct from pad One's.
                game.Press(PlayerIndex.Three, Buttons.None, 2, 20, new Vector2(1, 0));
                Assert.NotEqual(first, game.Players.PlayerList[1].ShipColor);
                Assert.NotEqual(game.Players.PlayerList[0].ShipColor, game.Players.PlayerList[1].ShipColor);

                game.Press(PlayerIndex.One, Buttons.A, 2, 20);
                // With pad Three not yet ready, Start leaves the screen on NEW_GAME.
                game.Press(PlayerIndex.One, Buttons.Start, 2, 20);
                Assert.Equal(ScreenOptions.NEW_GAME, game.Screen);

                game.Press(PlayerIndex.Three, Buttons.A, 2, 20);
                // Once both are ready, Start loads GAME with both players kept.
                game.Press(PlayerIndex.One, Buttons.Start, 2, 2);
                game.StepUntilLoaded(ScreenOptions.GAME);
                Assert.Equal(2, game.Players.PlayerList.Count);
            }
        }
    }
}
