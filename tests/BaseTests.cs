using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PaperCraft.Tests
{
    /// <summary>
    /// What is played at the base: the map, the store and the end of the game.
    /// </summary>
    public class BaseTests
    {
        /// <summary>
        /// Goes from the mission to the store, as the lead's X does once every ship is down, and
        /// pages the store tutorial.
        /// </summary>
        static void QuitToStore(TestGame game)
        {
            game.SetField("nextScreen", ScreenOptions.STORE);
            game.StepUntilLoaded(ScreenOptions.STORE);
            for (int i = 0; i < 4 && !game.Field<bool>("m_bTutorialStore"); i++)
                game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.Field<bool>("m_bTutorialStore"));
        }

        /// <summary>
        /// The lead's Y leaves the store for the map, and A pages the map tutorial.
        /// </summary>
        static void OpenMap(TestGame game)
        {
            game.Press(PlayerIndex.One, Buttons.Y);
            game.StepUntilLoaded(ScreenOptions.MAP);
            game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.Field<bool>("m_bTutorialMap"));
        }

        [Fact]
        public void MapStickPicksARefineryAndALaunchesTowardIt()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                QuitToStore(game);
                OpenMap(game);

                Refinery map = game.Field<Refinery>("m_Refineries");
                Player lead = game.Players.PlayerList[0];
                Assert.Equal(180, lead.Fuel);

                // A with nothing selected does nothing.
                game.Press(PlayerIndex.One, Buttons.A, 2, 10);
                Assert.Equal(ScreenOptions.MAP, game.Screen);
                Assert.DoesNotContain(map.m_lLocations, l => l.SelectedLocation);

                // The stick to the right picks the level 1 refinery east of the base.
                game.Press(PlayerIndex.One, Buttons.None, 2, 20, new Vector2(1, 0));
                Refinery.Location target = Assert.Single(map.m_lLocations, l => l.SelectedLocation);
                Assert.Equal(new Vector2(437, 315), target.Position);

                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.GAME);
                Map course = game.Field<Map>("m_Map");
                Assert.Equal(Vector2.Distance(new Vector2(361, 312), target.Position), course.TotalDistance, 2);

                // The encounter ends at the refinery; the lead's A steps through the results.
                game.SetField("nextScreen", ScreenOptions.ENDENCOUNTER);
                game.StepUntilLoaded(ScreenOptions.ENDENCOUNTER);
                for (int i = 0; i < 5 && game.Screen == ScreenOptions.ENDENCOUNTER; i++)
                    game.Press(PlayerIndex.One, Buttons.A, 2, 10);
                game.StepUntilLoaded(ScreenOptions.MAP);
                Assert.Equal(180 - course.TotalDistance, lead.Fuel, 2);
                Assert.True(target.CurrentLocation);

                // Y away from the base does nothing.
                game.Press(PlayerIndex.One, Buttons.Y, 2, 10);
                Assert.Equal(ScreenOptions.MAP, game.Screen);
                Assert.Equal(ScreenOptions.MAP, game.Field<ScreenOptions>("nextScreen"));
            }
        }

        [Fact]
        public void QuittingToTheBaseStartsTheNextMissionFromTheBase()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                // The mission flown left from the level 1 refinery east of the base.
                Refinery map = game.Field<Refinery>("m_Refineries");
                Refinery.Location east = map.m_lLocations.Find(l => l.Position == new Vector2(437, 315));
                map.m_lLocations[0].CurrentLocation = false;
                east.CurrentLocation = true;

                QuitToStore(game);
                OpenMap(game);
                Assert.False(east.CurrentLocation);

                game.Press(PlayerIndex.One, Buttons.None, 2, 20, new Vector2(-1, 0));
                Refinery.Location west = Assert.Single(map.m_lLocations, l => l.SelectedLocation);
                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.GAME);
                Assert.Equal(Vector2.Distance(new Vector2(361, 312), west.Position), game.Field<Map>("m_Map").TotalDistance, 2);
            }
        }

        [Fact]
        public void YLeavingTheStoreInASecondGameStaysOnTheMap()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                QuitToStore(game);
                OpenMap(game);

                // Pause -> Main Menu, then a new game.
                game.Press(PlayerIndex.One, Buttons.Start);
                game.Press(PlayerIndex.One, Buttons.None, 2, 16, new Vector2(0, -1));
                game.Press(PlayerIndex.One, Buttons.None, 2, 16, new Vector2(0, -1));
                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.MAIN_MENU);
                game.JoinLead();
                game.Fly(PlayerIndex.One);
                QuitToStore(game);

                // Y is held for a tenth of a second, as a player's press is.
                game.Press(PlayerIndex.One, Buttons.Y, 6, 10);
                Assert.Equal(ScreenOptions.MAP, game.Screen);
            }
        }

        [Fact]
        public void StoreBuysWithCashOrTechPointsAndBUndoes()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One, PlayerIndex.Two))
            {
                game.SetField("m_nCargo", 1000f);
                game.Players.PlayerList[1].TechPoints = 1;
                QuitToStore(game);
                Store store = game.Field<Store>("m_Store");
                StoreValues lead = store.m_PlayerItems[0];
                StoreValues second = store.m_PlayerItems[1];
                Assert.Equal(eStoreSelection.FUEL_TANK, lead.StoreSelection);
                Assert.Equal("Cost: 250 Cash", lead.Cost);

                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(360, lead.Fuel_Tank);
                Assert.Equal(750, lead.Cash);
                Assert.Equal("Cost: 500 Cash", lead.Cost);

                // The trial stops the fuel tank at its second level.
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(360, lead.Fuel_Tank);
                Assert.Equal(750, lead.Cash);

                game.Press(PlayerIndex.One, Buttons.None, 2, 2, new Vector2(0, -1));
                Assert.Equal(eStoreSelection.BOOSTER_JET, lead.StoreSelection);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(18, lead.Booster_Jet);
                Assert.Equal(250, lead.Cash);
                Assert.Equal("Cost: 750 Cash", lead.Cost);

                // Not enough cash: nothing is bought.
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(18, lead.Booster_Jet);
                Assert.Equal(250, lead.Cash);

                // The second pad browses on its own and pays with its tech point.
                Assert.Equal(eStoreSelection.REACTOR_CORE, second.StoreSelection);
                game.Press(PlayerIndex.Two, Buttons.None, 2, 16, new Vector2(0, -1));
                Assert.Equal(eStoreSelection.TACTICAL_COMPUTER, second.StoreSelection);
                Assert.Equal(eStoreSelection.BOOSTER_JET, lead.StoreSelection);
                game.Press(PlayerIndex.Two, Buttons.None, 2, 16, new Vector2(0, 1));
                game.Press(PlayerIndex.Two, Buttons.A);
                Assert.Equal(185, second.Reactor_Core);
                Assert.Equal(0, second.Tech_Points);
                game.Press(PlayerIndex.Two, Buttons.A);
                Assert.Equal(185, second.Reactor_Core);

                // B puts back the lead's cash and upgrades as they were on arrival.
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.Equal(180, lead.Fuel_Tank);
                Assert.Equal(13, lead.Booster_Jet);
                Assert.Equal(1000, lead.Cash);
                Assert.Equal("Cost: 250 Cash", lead.Cost);

                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(18, lead.Booster_Jet);

                // Only the lead's Y leaves; the ships take what was bought.
                game.Press(PlayerIndex.Two, Buttons.Y, 2, 10);
                Assert.Equal(ScreenOptions.STORE, game.Screen);
                game.Press(PlayerIndex.One, Buttons.Y);
                game.StepUntilLoaded(ScreenOptions.MAP);
                Assert.Equal(18, game.Players.PlayerList[0].BoosterJet);
                Assert.Equal(185, game.Players.PlayerList[1].Reactor);
                Assert.Equal(750f, game.Field<float>("m_nCargo"));
            }
        }

        [Fact]
        public void BuyingTheDefenseArrayWinsAndBReturnsToTheMainMenu()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                game.SetField("m_nCargo", 60000f);
                QuitToStore(game);
                StoreValues lead = game.Field<Store>("m_Store").m_PlayerItems[0];

                // Up from the top of the lead's list wraps to the tech point, bought with cash.
                game.Press(PlayerIndex.One, Buttons.None, 2, 16, new Vector2(0, 1));
                Assert.Equal(eStoreSelection.TECH_POINT, lead.StoreSelection);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(50000, lead.Cash);
                Assert.Equal(1, lead.Tech_Points);
                Assert.Equal("Cost: 15000", lead.Cost);

                // Down from the tech point wraps to the fuel tank; three more reach the tower.
                for (int i = 0; i < 4; i++)
                    game.Press(PlayerIndex.One, Buttons.None, 2, 16, new Vector2(0, -1));
                Assert.Equal(eStoreSelection.PLANETARY_DEFENSE_ARRAY, lead.StoreSelection);

                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.ENDGAME);
                EndGame end = game.Field<EndGame>("m_EndGame");
                Assert.True(end.PlayerWon);
                Assert.Equal(2000000, game.Players.PlayerList[0].Score);

                // The success scene fades until A skips it.
                game.Step(30);
                Assert.NotEqual(0f, Fields.Get<float>(end, "FadeIn"));
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(0f, Fields.Get<float>(end, "FadeIn"));

                // The scores follow (the wait is cut short here); B before them does nothing.
                game.Press(PlayerIndex.One, Buttons.B, 2, 10);
                Assert.Equal(ScreenOptions.ENDGAME, game.Screen);
                Fields.Set(end, "ShowScores", 1.0f);
                game.StepUntil(() => end.DisplayScores, 2 * 60);
                game.Press(PlayerIndex.One, Buttons.B);
                game.StepUntilLoaded(ScreenOptions.MAIN_MENU);
                Assert.Empty(game.Players.PlayerList);
                Assert.False(game.Field<bool>("presskey"));
            }
        }

        [Fact]
        public void TheClockRunningOutLosesAndStartSkipsTheFade()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                // The last half second of the hour is flown.
                Fields.Set(game.Field<MasterEnemy>("m_Enemy"), "m_nTimer", 3599.5f);
                game.Step(60);
                Assert.True(game.Field<MasterEnemy>("m_Enemy").Timer <= 0);

                game.SetField("nextScreen", ScreenOptions.STORE);
                game.StepUntilLoaded(ScreenOptions.ENDGAME);
                EndGame end = game.Field<EndGame>("m_EndGame");
                Assert.False(end.PlayerWon);
                Assert.Equal(0, game.Players.PlayerList[0].Score);

                game.Step(30);
                game.Press(PlayerIndex.One, Buttons.Start);
                Assert.Equal(0f, Fields.Get<float>(end, "FadeIn"));
            }
        }
    }
}
