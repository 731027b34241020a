/*
 * Plays the menus through a TestGame by feeding pad input frame by frame and reading the game's
 * private fields through game.Field and the Fields helpers. Menu entries are reached by counting
 * stick pushes from the main menu's starting entry: Down 1, 2 and 3 followed by A open the high
 * scores, the settings and the credits, and Up 1 and 2 select the trial unlock and exit. Several
 * tests also change static state, such as the save root and the volumes, that outlives each game.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace PaperCraft.Tests
{
    /// <summary>
    /// The menu screens played through the real game: main menu exit, pause, options, unlock, high
    /// scores, credits and the way back to the main menu.
    /// </summary>
    public class MenuScreensTests
    {
        /// <summary>
        /// The stick vectors use the pad's convention, where positive Y means pushed up, so Up is
        /// (0, 1) even though screen Y grows downward.
        /// </summary>
        static readonly Vector2 Up = new Vector2(0, 1);
        static readonly Vector2 Down = new Vector2(0, -1);
        static readonly Vector2 Right = new Vector2(1, 0);
        static readonly Vector2 Left = new Vector2(-1, 0);

        /// <summary>
        /// Moves the lead's stick once and waits out the menus' 0.25 s repeat timer.
        /// </summary>
        static void Stick(TestGame game, Vector2 direction, int times = 1)
        {
            // Each push is a separate Press, so times counts menu steps: Stick(game, Down, 2)
            // moves two entries.
            for (int i = 0; i < times; i++)
                game.Press(PlayerIndex.One, Buttons.None, 2, 16, direction);
        }

        static List<PlayerScore> Table(TestGame game, string name)
        {
            // Reads the running game's own HighScores instance, so the tables are the ones that
            // game loaded or saved.
            return Fields.Get<List<PlayerScore>>(game.Field<HighScores>("m_HighScores"), name);
        }

        [Fact]
        public void ExitOnTheMainMenuClosesTheGame()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                Stick(game, Up, 2);
                Assert.Equal(MainMenuOptions.EXIT, game.Field<MainMenuOptions>("m_MainMenu"));

                game.Press(PlayerIndex.One, Buttons.A, 1, 0);
                // Exiting is checked through the base Game's private _shouldExit flag, not by
                // waiting for the game to stop.
                Assert.True((bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game));
            }
        }

        [Fact]
        public void PauseStopsGameMapAndStoreAndBResumes()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                // Options seen from the main menu first, then from the pause.
                Stick(game, Down, 2);
                game.Press(PlayerIndex.One, Buttons.A);
                game.Press(PlayerIndex.One, Buttons.B);
                // The two pushes up undo the two pushes down, so the starting selection is back in
                // place before Fly.
                Stick(game, Up, 2);
                game.Fly(PlayerIndex.One);
                Pause pause = game.Field<Pause>("m_Pause");
                Map map = game.Field<Map>("m_Map");

                game.Press(PlayerIndex.One, Buttons.Start);
                Assert.True(pause.Active);
                float distance = map.DistanceTraveled;
                game.Step(10);
                // Ten paused frames must leave the map's distance unchanged.
                Assert.Equal(distance, map.DistanceTraveled);

                game.Press(PlayerIndex.One, Buttons.A);
                // A on the pause's first entry opens its settings; B then closes only the
                // settings, and the pause stays up.
                Assert.True(pause.Settings);
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(pause.Settings);
                Assert.True(pause.Active);

                Stick(game, Down);
                // One push down and A open the how-to-play list; each loop pass opens a picture
                // with A, checks its name, closes it with B and moves down to the next.
                game.Press(PlayerIndex.One, Buttons.A);
                foreach (string picture in new string[] { "OVERVIEW", "LABORATORY", "BRIEFINGROOM", "MISSION", "HUD" })
                {
                    game.Press(PlayerIndex.One, Buttons.A);
                    Assert.Equal(picture, Fields.Get<object>(pause, "m_PauseDescriptions").ToString());
                    game.Press(PlayerIndex.One, Buttons.B);
                    Stick(game, Down);
                }
                // This B leaves how-to-play, setting it back to NONE, without closing the pause;
                // the next B resumes play.
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.Equal("NONE", Fields.Get<object>(pause, "m_PauseHowToPlay").ToString());
                Assert.True(pause.Active);

                game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(pause.Active);
                game.Step(2);
                // Two frames after resuming, the distance moves again.
                Assert.NotEqual(distance, map.DistanceTraveled);

                // The store, as after quitting a mission, with its tutorial paged away.
                game.SetField("nextScreen", ScreenOptions.STORE);
                game.StepUntilLoaded(ScreenOptions.STORE);
                game.Press(PlayerIndex.One, Buttons.A);
                game.Press(PlayerIndex.One, Buttons.A);
                // The tutorial flag turning true shows that the two A presses finished the store
                // tutorial.
                Assert.True(game.Field<bool>("m_bTutorialStore"));
                game.Press(PlayerIndex.One, Buttons.Start);
                Assert.True(pause.Active);
                // From the store's pause, one push up and A pick the unlock entry, which in trial
                // mode raises the purchase warning.
                Stick(game, Up);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.True(game.Field<bool>("PurchaseWarning"));
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(game.Field<bool>("PurchaseWarning"));
                Assert.True(Guide.IsTrialMode);
                // The B that cleared the warning may or may not also have closed the pause, so one
                // more B is sent only if it is still up; either way the pause must end closed.
                if (pause.Active)
                    game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(pause.Active);

                // Y leaves the store for the map, where one A finishes the map tutorial before the
                // pause is tried there.
                game.Press(PlayerIndex.One, Buttons.Y);
                game.StepUntilLoaded(ScreenOptions.MAP);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.True(game.Field<bool>("m_bTutorialMap"));
                game.Press(PlayerIndex.One, Buttons.Start);
                Assert.True(pause.Active);
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(pause.Active);
                // Resuming from the map's pause keeps the game on the map screen.
                Assert.Equal(ScreenOptions.MAP, game.Screen);
            }
        }

        [Fact]
        public void OptionsStepVolumesByFivePercentWithinZeroToHundred()
        {
            // The volumes are static and outlive the game, so they are saved here and restored in
            // finally even when an assertion fails.
            double music = staticMembers.MusicVolume, effects = staticMembers.SoundEffectsVolume;
            try
            {
                using (TestGame game = new TestGame())
                {
                    game.JoinLead();
                    Stick(game, Down, 2);
                    game.Press(PlayerIndex.One, Buttons.A);
                    Assert.Equal(ScreenOptions.SETTINGS, game.Screen);
                    Options options = game.Field<Options>("m_Options");

                    // Effects are selected first: from 0.1, three pushes left give 0.05, then 0.0,
                    // and the third push stays at the lower bound of 0.0.
                    staticMembers.SoundEffectsVolume = 0.1;
                    Stick(game, Left, 3);
                    Assert.Equal(0.0, staticMembers.SoundEffectsVolume);

                    Stick(game, Down);
                    // From 0.9, three pushes right give 0.95, then 1.0, and the third stays at
                    // 1.0; nine pushes left then take off 0.45, leaving 0.55.
                    staticMembers.MusicVolume = 0.9;
                    Stick(game, Right, 3);
                    Assert.Equal(1.0, staticMembers.MusicVolume);
                    Assert.Equal(1.0f, MediaPlayer.Volume);
                    Stick(game, Left, 9);
                    Assert.Equal(0.55, staticMembers.MusicVolume);
                    Assert.Equal(0.55f, MediaPlayer.Volume);
                    // The on-screen number is the volume as a whole percentage, so 0.55 shows as
                    // "55".
                    Assert.Equal("55", Fields.Get<object>(options, "m_sMusicNumber"));

                    game.Press(PlayerIndex.One, Buttons.B);
                    Assert.Equal(ScreenOptions.MAIN_MENU, game.Screen);
                    // Backing out of the options keeps the joined lead.
                    Assert.Single(game.Players.PlayerList);
                }
            }
            finally
            {
                staticMembers.MusicVolume = music;
                staticMembers.SoundEffectsVolume = effects;
                // MediaPlayer.Volume is a float, so the saved double is narrowed when it is
                // restored.
                MediaPlayer.Volume = (float)music;
            }
        }

        [Fact]
        public void UnlockWithNobodySignedInWarnsAndKeepsTheTrial()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                Stick(game, Up);
                Assert.Equal(MainMenuOptions.TRIAL, game.Field<MainMenuOptions>("m_MainMenu"));

                game.Press(PlayerIndex.One, Buttons.A);
                // With nobody signed in, A only raises the warning; B clears it, and the game
                // stays in trial mode with the lead still joined.
                Assert.True(game.Field<bool>("PurchaseWarning"));
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.False(game.Field<bool>("PurchaseWarning"));
                Assert.Single(game.Players.PlayerList);
                Assert.True(game.Field<bool>("TrialMode"));
            }
        }

        [Fact]
        public void HighScoresShowTheSavedTablesPagedByTheStick()
        {
            using (TestGame game = new TestGame())
            {
                // A save file cut short after one two-player record.
                Directory.CreateDirectory(Path.Combine(SaveDevice.RootDirectory, DeviceManagement.containerName));
                // The path is built from SaveDevice.RootDirectory as it stands once the TestGame
                // exists, in the same container and file name that the loads and saves use.
                File.WriteAllText(Path.Combine(SaveDevice.RootDirectory, DeviceManagement.containerName, DeviceManagement.fileName_options),
                    "Guest\n4200\n3\n100\n1\n2\n5\nGuest\n");
                game.JoinLead();
                Stick(game, Down);
                // Opening the high scores loads the file, so the two-player table holds the one
                // 4200 record that comes before the cut.
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(ScreenOptions.HIGHSCORES, game.Screen);
                Assert.Equal(4200, Assert.Single(Table(game, "TwoPlayerScores")).Score);

                HighScores scores = game.Field<HighScores>("m_HighScores");
                // The pages start on one player: one push down shows two players, and two pushes
                // up go back to one and then wrap round to four.
                Stick(game, Down);
                Assert.Equal(NumberOfPlayers.Two, Fields.Get<object>(scores, "m_Screen"));
                Stick(game, Up, 2);
                Assert.Equal(NumberOfPlayers.Four, Fields.Get<object>(scores, "m_Screen"));

                game.Press(PlayerIndex.One, Buttons.B);
                Assert.Equal(ScreenOptions.MAIN_MENU, game.Screen);
                // B returns to the main menu with the lead still joined.
                Assert.Single(game.Players.PlayerList);
            }
        }

        [Fact]
        public void EncounterEndSavesAScoreTheNextRunReads()
        {
            string root;
            using (TestGame game = new TestGame())
            {
                // The first game's save root is kept so the second run can be pointed back at it.
                root = SaveDevice.RootDirectory;
                game.JoinLead();
                game.Fly(PlayerIndex.One);
                Assert.NotNull(DeviceManagement.SaveDevice);
                game.Players.PlayerList[0].Score = 777;

                // Setting the map's private end-of-level flag ends the encounter at once; the
                // three A presses then step through the results screens.
                Fields.Set(game.Field<Map>("m_Map"), "m_bEndOfLevel", true);
                game.StepUntil(() => game.Screen == ScreenOptions.ENDENCOUNTER);
                game.Press(PlayerIndex.One, Buttons.A);
                game.Press(PlayerIndex.One, Buttons.A);
                game.Press(PlayerIndex.One, Buttons.A);
                // Either screen may follow the results, so both are accepted.
                game.StepUntil(() => game.Screen == ScreenOptions.MAP || game.Screen == ScreenOptions.STORE);
            }

            using (TestGame next = new TestGame())
            {
                // The root is set again after the second TestGame is built, so this run reads the
                // file the first game wrote.
                SaveDevice.RootDirectory = root;
                next.JoinLead();
                next.Step(2);
                // The results screens may add bonuses to the 777, so only a lower bound is
                // checked.
                Assert.True(Assert.Single(Table(next, "OnePlayerScores")).Score >= 777);
            }
        }

        [Fact]
        public void CreditsShowAndBReturnsToTheMenu()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                Stick(game, Down, 3);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(ScreenOptions.CREDITS, game.Screen);
                // Thirty frames pass without the credits leaving on their own.
                game.Step(30);
                Assert.Equal(ScreenOptions.CREDITS, game.Screen);

                game.Press(PlayerIndex.One, Buttons.B);
                Assert.Equal(ScreenOptions.MAIN_MENU, game.Screen);
                Assert.Single(game.Players.PlayerList);
            }
        }

        [Fact]
        public void PauseMainMenuAndEndGameResetForANewGame()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                game.Fly(PlayerIndex.One);
                game.Players.PlayerList[0].Score = 500;

                game.Press(PlayerIndex.One, Buttons.Start);
                Stick(game, Down, 2);
                // From the pause, two pushes down and A go back to the main menu, which drops
                // every player and returns to waiting for a press, with presskey false.
                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.MAIN_MENU);
                Assert.Empty(game.Players.PlayerList);
                Assert.False(game.Field<bool>("presskey"));

                game.JoinLead();
                game.Fly(PlayerIndex.One);
                // The next game starts the rejoined ship at score 0, not at the 500 set before.
                Assert.Equal(0, game.Players.PlayerList[0].Score);

                // The invasion clock runs out at the base: the end game, then B.
                game.SetField("nextScreen", ScreenOptions.STORE);
                game.StepUntilLoaded(ScreenOptions.STORE);
                MasterEnemy enemy = game.Field<MasterEnemy>("m_Enemy");
                // Copying the invasion time into the enemy's timer makes the invasion due at once,
                // which leads to the end game.
                Fields.Set(enemy, "m_nTimer", Fields.Get<object>(enemy, "m_nInvasionTime"));
                game.StepUntilLoaded(ScreenOptions.ENDGAME);
                // The scores come up after 32 s of the end scene; that wait is cut short.
                Fields.Set(game.Field<EndGame>("m_EndGame"), "ShowScores", 0.1f);
                // Up to 30 frames are allowed for the shortened wait to run out.
                game.StepUntil(() => game.Field<EndGame>("m_EndGame").DisplayScores, 30);
                game.Press(PlayerIndex.One, Buttons.B);
                game.StepUntilLoaded(ScreenOptions.MAIN_MENU);
                // B on the end scores clears every player, and a fresh join can still fly
                // afterwards.
                Assert.Empty(game.Players.PlayerList);

                game.JoinLead();
                game.Fly(PlayerIndex.One);
                Assert.Single(game.Players.PlayerList);
            }
        }
    }
}
