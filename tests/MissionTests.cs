/*
 * Plays whole missions through TestGame, driving the pads with GamePad test states and using
 * Fields and reflection to place enemies, skip scrolls and set up stats. Most tests start from
 * TestGame.Flying and then move objects by hand, so that a few frames of input give a known
 * result. Hold sets one pad's state and steps a frame, AimAt turns a screen point into a
 * right-stick vector, and SlowFrame calls the game's protected Update twice before Draw. A few
 * tests instead call private Map methods directly, or draw into a small render target and read
 * pixels back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PaperCraft.Tests
{
    /// <summary>
    /// The missions played through the real game: flying, reviving, dying, the results and
    /// the first-time tutorials.
    /// </summary>
    public class MissionTests
    {
        /// <summary>
        /// Covers non-public members too, since Update, Draw and the map's helper methods are not
        /// public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Holds the pad's state for one frame.
        /// </summary>
        static void Hold(TestGame game, PlayerIndex pad, Buttons buttons, Vector2 left = default(Vector2), Vector2 right = default(Vector2), float trigger = 0)
        {
            // Only the left trigger is ever set; the right trigger and the D-pad stay released.
            GamePad.SetTestState(pad, new GamePadState(new GamePadThumbSticks(left, right), new GamePadTriggers(trigger, 0),
                new GamePadButtons(buttons), new GamePadDPad()));
            game.Step();
        }

        /// <summary>
        /// The right stick pointing from the ship's centre at the given point.
        /// </summary>
        static Vector2 AimAt(Player ship, Vector2 target)
        {
            // Stick Y points up while screen Y grows down, so Y is negated: a target 100 pixels
            // straight below the centre normalises to (0, 1) and becomes the stick (0, -1).
            Vector2 aim = target - ship.PrimaryCD.Center;
            aim.Normalize();
            return new Vector2(aim.X, -aim.Y);
        }

        /// <summary>
        /// A wave ship parked in view at the given point; it has stopped, as a hulk stops once
        /// well inside the screen.
        /// </summary>
        static Hulk ParkHulk(Level level, Vector2 position, int health)
        {
            // Whatever point the constructor sets, the private position field is overwritten next
            // with the requested one.
            Hulk hulk = new Hulk(new Vector2(128, 128));
            Fields.Set(hulk, "position", position);
            hulk.Health = health;
            // Added straight to the current phase's enemy list, so the level updates it, and on
            // death it is taken out of that list.
            level.Phase.Enemies.Add(hulk);
            return hulk;
        }

        /// <summary>
        /// Brings a refinery screen scroll to its last pixel, so it ends on the next frame.
        /// </summary>
        static void FinishScroll(Map map)
        {
            Vector2 end = Fields.Get<Vector2>(map, "m_vEndPos");
            // Only Y is moved back from the end position; X is copied from it as it is.
            Fields.Set(map, "m_vCurrentPos", new Vector2(end.X, end.Y - 719));
        }

        /// <summary>
        /// A frame where the machine is slow: MonoGame runs two updates before it draws.
        /// </summary>
        static void SlowFrame(TestGame game)
        {
            MethodInfo update = typeof(PlatformerGame).GetMethod("Update", Any);
            MethodInfo draw = typeof(PlatformerGame).GetMethod("Draw", Any);
            // 166666 ticks of 100 ns are about 16.7 ms, one 60 Hz frame, and both updates and the
            // draw share this one GameTime.
            TimeSpan frame = TimeSpan.FromTicks(166666);
            GameTime time = new GameTime(TimeSpan.FromMinutes(10), frame);
            // Both updates see the same pad state, so a held press reaches the game twice before
            // anything is drawn.
            update.Invoke(game, new object[] { time });
            update.Invoke(game, new object[] { time });
            draw.Invoke(game, new object[] { time });
        }

        static Color Pixel(TestGame game, int x, int y)
        {
            Color[] pixel = new Color[1];
            // Reads the back buffer, which holds whatever the last Draw left there.
            game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        [Fact]
        public void ShipMovesShootsLocksMissilesUsesBoughtSkillsAndTunesTheTacTriangle()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                Level level = game.Field<Level>("level");
                Player ship = game.Players.PlayerList[0];
                Missiles missiles = Fields.Get<Missiles>(level, "m_Missiles");
                Powerups powerups = Fields.Get<Powerups>(level, "m_Powerups");

                Vector2 start = ship.Position;
                // Ten frames with the left stick pushed right must move the ship right.
                game.Press(PlayerIndex.One, Buttons.None, 10, 1, new Vector2(1, 0));
                Assert.True(ship.Position.X > start.X);

                // A wave ship below the ship dies to its bullets and drops momentum, which the
                // magnet (an upgrade) pulls in.
                Hulk hulk = ParkHulk(level, new Vector2(ship.PrimaryCD.Center.X - 66, 330), 4);
                // With the right stick held down, the ship fires for up to 60 frames and stops as
                // soon as the 4-health hulk dies.
                for (int i = 0; i < 60 && !hulk.Dead; i++)
                    Hold(game, PlayerIndex.One, Buttons.None, default(Vector2), new Vector2(0, -1));
                Assert.True(hulk.Dead);
                Assert.DoesNotContain(hulk, level.Phase.Enemies);
                Assert.Equal(1, ship.EnemiesKilled);
                Assert.True(ship.MissionScore > 0);
                Assert.NotEmpty(powerups.AllPowerups);
                // The magnet takes the upgrade tables' entry 5; the Press with nothing held
                // releases the stick, and the test then waits up to 120 frames for momentum to be
                // pulled in.
                ship.PowerMagnet = Store_Config.PowerUpMagnetLevel[5];
                ship.PowerMagnetStrength = Store_Config.PowerUpMagnetStrength[5];
                game.Press(PlayerIndex.One, Buttons.None, 1, 0);
                game.StepUntil(() => ship.Momentum > 0, 120);

                // Left trigger with the right stick on a target locks missiles; letting go fires
                // them.
                Hulk target = ParkHulk(level, new Vector2(ship.PrimaryCD.Center.X - 66, 330), 100);
                // With two missiles available, the 30 locked frames queue exactly two locks; none
                // leave until the next Press releases the trigger.
                ship.AvailableMissiles = 2;
                for (int i = 0; i < 30; i++)
                    Hold(game, PlayerIndex.One, Buttons.None, default(Vector2), AimAt(ship, target.PrimaryCD.Center), 1);
                Assert.Equal(2, ship.MissileQueue.Count);
                Assert.Empty(missiles.PlayerMissiles);
                game.Press(PlayerIndex.One, Buttons.None, 1, 1);
                Assert.Empty(ship.MissileQueue);
                Assert.Equal(2, missiles.PlayerMissiles.Count);
                // Waits up to 120 frames for a missile to reach the target's 100 health.
                game.StepUntil(() => target.Health < 100, 120);

                // Skills without their upgrades do nothing, even with momentum.
                ship.Momentum = 45;
                game.Press(PlayerIndex.One, Buttons.Y);
                game.Press(PlayerIndex.One, Buttons.B);
                game.Press(PlayerIndex.One, Buttons.X);
                // Momentum stays at 45 and none of the three skills start.
                Assert.Equal(45, ship.Momentum);
                Assert.Equal(0, ship.CannonTimeRemaining);
                Assert.False(ship.FireBomb);
                Assert.False(ship.FireWave);

                // With level 1 upgrades each skill here costs 15 momentum: Y's beam cannon takes
                // 45 down to 30, B's bomb 30 down to 15, and X fires six missiles and takes the
                // last 15 down to 0.
                ship.BeamCannon = Store_Config.BeamCannonLevel[1];
                ship.MOAB = Store_Config.BigBombLevel[1];
                ship.Crazy88 = Store_Config.Crazy88Level[1];
                game.Press(PlayerIndex.One, Buttons.Y);
                Assert.True(ship.CannonTimeRemaining > 0);
                Assert.Equal(30, ship.Momentum);
                game.Press(PlayerIndex.One, Buttons.B);
                Assert.True(ship.FireBomb);
                Assert.Equal(15, ship.Momentum);
                // Missiles still in flight from the lock test are counted first, so only the six
                // new ones are checked.
                int flying = missiles.PlayerMissiles.Count;
                game.Press(PlayerIndex.One, Buttons.X);
                Assert.Equal(0, ship.Momentum);
                Assert.Equal(flying + 6, missiles.PlayerMissiles.Count);

                // LB with the right stick moves the mini tac triangle's cursor.
                TacTriangle tac = game.Field<TacTriangle>("tacTriangle");
                PlayerTacProfile profile = tac.Profiles[0];
                // The cursor starts on the triangle's centre line, as far from the shield corner
                // as from the attack corner, and the shield starts full.
                Assert.Equal(profile.AttackPercent, profile.ShieldPercent, 4);
                Assert.True(profile.Attributes.ShieldMax > 0);
                Assert.Equal(profile.Attributes.ShieldMax, profile.Attributes.ShieldHP, 4);
                Vector2 mini = profile.MiniCrosshairPosition;
                // LB is held for 20 frames with the right stick pushed right.
                game.Press(PlayerIndex.One, Buttons.LeftShoulder, 20, 1, default(Vector2), new Vector2(1, 0));
                Assert.True(profile.MiniCrosshairPosition.X > mini.X);

                // Back opens the tac triangle editor for as long as it is held; the left stick
                // moves the cursor there.
                Vector2 cursor = profile.CrosshairPosition;
                for (int i = 0; i < 12; i++)
                    Hold(game, PlayerIndex.One, Buttons.Back, new Vector2(-1, 0));
                Assert.Equal(ScreenOptions.TACTRIANGLE, game.Screen);
                Assert.True(tac.Enabled);
                Assert.True(profile.CrosshairPosition.X < cursor.X);
                // The Press with nothing held lets go of Back, which returns to the game screen
                // and disables the editor.
                game.Press(PlayerIndex.One, Buttons.None, 1, 3);
                Assert.Equal(ScreenOptions.GAME, game.Screen);
                Assert.False(tac.Enabled);
            }
        }

        [Fact]
        public void MapScrollsIntoTheRefineryBattleWhoseStructuresFallAndTheEncounterEnds()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                Level level = game.Field<Level>("level");
                Map map = game.Field<Map>("m_Map");
                Player ship = game.Players.PlayerList[0];
                // The high health lets the ship survive the refinery fight while the test steps
                // through it.
                ship.MaxHealth = 1000;
                ship.Health = 1000;

                // Near the end of the trip to a level 1 refinery.
                map.RefineryLevel = 1;
                // Put 0.05 short of the total distance, the trip ends within 60 frames and the
                // fade starts while spawning stops.
                Fields.Set(map, "m_fDistanceTraveled", map.TotalDistance - 0.05f);
                game.StepUntil(() => map.FadingOut == 1, 60);
                Assert.True(level.Phase.StopSpawning);
                // Forcing FadeOut to 1 completes the fade, and the boss battle must start within
                // 10 frames.
                map.FadeOut = 1;
                game.StepUntil(() => map.BossBattle, 10);

                // Skip to the refinery screen that holds the structures.
                map.Phase = 2;
                FinishScroll(map);
                game.StepUntil(() => level.Phase.StructureCount == 3, 10);
                List<Enemy> structures = level.Phase.Enemies.FindAll(e => e.spawnType == SpawnType.STRUCTURE);
                Assert.Equal(3, structures.Count);
                foreach (Enemy structure in structures)
                {
                    // Each structure is moved straight to its private end Y so it is not still
                    // moving in, and its 2 health lets a few hits finish it.
                    Fields.Set(structure, "position", new Vector2(structure.Position.X, Fields.Get<int>(structure, "m_nEndPos")));
                    structure.Health = 2;
                }

                foreach (Enemy structure in structures)
                {
                    // Each structure gets up to 90 frames of fire, with the aim recomputed every
                    // frame from its current centre.
                    for (int i = 0; i < 90 && !structure.Dead; i++)
                        Hold(game, PlayerIndex.One, Buttons.None, default(Vector2), AimAt(ship, structure.PrimaryCD.Center));
                    Assert.True(structure.Dead);
                }
                Assert.Equal(0, level.Phase.StructureCount);
                Assert.Equal(3, ship.EnemiesKilled);

                game.Press(PlayerIndex.One, Buttons.None, 1, 0);
                // Each transition scroll is finished as soon as it starts, so the level reaches
                // the results within 30 frames.
                game.StepUntil(() =>
                {
                    if (map.IsTransitioning)
                        FinishScroll(map);
                    return game.Screen == ScreenOptions.ENDENCOUNTER;
                }, 30);
                Assert.True(map.EndOfLevel);
            }
        }

        /// <summary>
        /// One of the map's private enum values, by name.
        /// </summary>
        static object MapEnum(string type, string value)
        {
            // Enum.Parse throws when the name is not a member, so a misspelled value fails the
            // test at once.
            return Enum.Parse(typeof(Map).GetNestedType(type, BindingFlags.NonPublic), value);
        }

        static object MapTile(string primary)
        {
            // The tile is built from a primary type, a secondary of NONE and a further TileType of
            // NONE, in that constructor order.
            return Activator.CreateInstance(typeof(Map).GetNestedType("MapTile", BindingFlags.NonPublic),
                MapEnum("TileType", primary), MapEnum("TileSecondary", "NONE"), MapEnum("TileType", "NONE"));
        }

        [Fact]
        public void MapCornerPiecesMatchTheEdgesTheirNeighboursShow()
        {
            // A bare Map is enough, because the test calls its private methods directly instead of
            // running the game.
            Map map = new Map(1);
            Type corner = typeof(Map).GetNestedType("TileSecondaryFull", BindingFlags.NonPublic);
            MethodInfo verify = typeof(Map).GetMethod("VerifySelection", Any);
            MethodInfo remove = typeof(Map).GetMethod("RemoveSecondaryTiles", Any);

            // Heading up-right: grass to the left and desert below; a desert corner at the top
            // right would leave the bottom edge grass against the desert below.
            Fields.Set(map, "m_vPlayerDirection", new Vector2(1, -1));
            Array tiles = Fields.Get<Array>(map, "m_MapTiles");
            // Array.Clear resets every tile to its default, so only the two tiles set below hold
            // terrain.
            Array.Clear(tiles, 0, tiles.Length);
            tiles.SetValue(MapTile("GRASS"), 0, 0);
            tiles.SetValue(MapTile("DESERT"), 1, 1);
            object[] args = { MapEnum("TileType", "GRASS"), MapEnum("TileSecondaryFull", "DESERT_TR"), 1, 0 };
            // The corrected corner is read from args[1], where reflection puts the new value of a
            // by-reference parameter.
            verify.Invoke(map, args);
            Assert.Equal(MapEnum("TileSecondaryFull", "DESERT_BR"), args[1]);

            // Forest to the right rules out other terrains' right corners and forest's left ones.
            IList corners = Fields.Get<IList>(map, "SecondaryTiles");
            corners.Clear();
            // Every corner value is loaded first, so the removal starts from the complete set.
            foreach (object value in Enum.GetValues(corner))
                corners.Add(value);
            remove.Invoke(map, new object[] { MapEnum("TileType", "FOREST"), MapEnum("FACE", "RIGHT") });
            Assert.Contains(MapEnum("TileSecondaryFull", "FOREST_TR"), corners.Cast<object>());
            Assert.Contains(MapEnum("TileSecondaryFull", "FOREST_BR"), corners.Cast<object>());
            Assert.DoesNotContain(MapEnum("TileSecondaryFull", "FOREST_TL"), corners.Cast<object>());
            Assert.DoesNotContain(MapEnum("TileSecondaryFull", "FOREST_BL"), corners.Cast<object>());
        }

        static Texture2D Solid(TestGame game, Color color)
        {
            Texture2D texture = new Texture2D(game.GraphicsDevice, 16, 16);
            Color[] data = new Color[16 * 16];
            Array.Fill(data, color);
            texture.SetData(data);
            return texture;
        }

        [Fact]
        public void CloudsSpreadAcrossTheScreenAndNearLayersDrawOverFarOnes()
        {
            using (TestGame game = new TestGame())
            {
                // Plain 16x16 textures in two colours let one pixel show which cloud was drawn on
                // top.
                Texture2D near = Solid(game, Color.Red), far = Solid(game, Color.Blue);

                // Flying straight right the clouds come in at every height; straight up, at every
                // x.
                List<Vector2> right = new List<Vector2>(), up = new List<Vector2>();
                // Twenty clouds per direction are sampled; one past the screen centre at (640,
                // 360) is enough to pass each check.
                for (int i = 0; i < 20; i++)
                {
                    right.Add(Fields.Get<Vector2>(new Cloud(CloudType.CUMULUS, 1, near, 0, new Vector2(1, 0), new Vector2(1, 0), 1), "m_vPosition"));
                    up.Add(Fields.Get<Vector2>(new Cloud(CloudType.CUMULUS, 1, near, 0, new Vector2(0, 1), new Vector2(0, -1), 1), "m_vPosition"));
                }
                Assert.Contains(right, p => p.Y > 360);
                Assert.Contains(up, p => p.X > 640);

                // A far cloud spawned after a near one still goes under it.
                Clouds clouds = new Clouds();
                List<Cloud> list = Fields.Get<List<Cloud>>(clouds, "m_Clouds");
                // The red cloud built with 1 goes in before the blue one built with 3, and both
                // are moved to (8, 8) so they overlap on the sampled pixel.
                list.Add(new Cloud(CloudType.CUMULUS, 1, near, 0, Vector2.One, Vector2.One, 1));
                list.Add(new Cloud(CloudType.CUMULUS, 3, far, 0, Vector2.One, Vector2.One, 1));
                foreach (Cloud cloud in list)
                    Fields.Set(cloud, "m_vPosition", new Vector2(8, 8));
                RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, 16, 16);
                SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
                game.GraphicsDevice.SetRenderTarget(target);
                batch.Begin();
                clouds.Draw(batch, 0);
                batch.End();
                // The target is unbound before its data is read back.
                game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixel = new Color[1];
                target.GetData(0, new Rectangle(8, 8, 1, 1), pixel, 0, 1);
                // Red at (8, 8) means the near cloud was drawn over the far one, although it comes
                // first in the list.
                Assert.Equal(Color.Red, pixel[0]);
            }
        }

        [Fact]
        public void ReviveAnswersEveryIconAndAWrongButtonCostsScoreAndCargo()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One, PlayerIndex.Two))
            {
                Level level = game.Field<Level>("level");
                PlayerDeathSequence revive = level.DeathSequence;
                Player one = game.Players.PlayerList[0], two = game.Players.PlayerList[1];
                // Indexed by the icon's ButtonOptions value cast to int, so values 0 to 3 map to
                // A, B, X and Y in this order.
                Buttons[] face = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y };

                two.Health = 0;
                // Player two's death spawns one icon within 5 frames; moving it onto player one's
                // centre lets one capture it.
                game.StepUntil(() => revive.m_DeathButtons.Count == 1, 5);
                DeathButton icon = revive.m_DeathButtons[0];
                icon.Position = one.PrimaryCD.Center - new Vector2(32, 32);
                game.StepUntil(() => revive.m_lCurrentDB[0] == icon, 5);
                Assert.True(icon.Captured);

                // Wrong: X pressed together with the Y shown.
                icon.Button = ButtonOptions.Y;
                int score = one.MissionScore;
                game.Press(PlayerIndex.One, Buttons.X | Buttons.Y);
                // A wrong answer costs 10000 score and sets the cargo penalty to 0.95; it also
                // clears every icon and player one's capture.
                Assert.Equal(score - 10000, one.MissionScore);
                Assert.Equal(0.95f, revive.CargoPenalty, 3);
                Assert.Empty(revive.m_DeathButtons);
                Assert.Null(revive.m_lCurrentDB[0]);

                // The next death spawns two icons; each needs its own right button.
                game.Step(2);
                two.Health = 0;
                // The second death spawns two icons, both put on player one so they are captured
                // one after the other.
                game.StepUntil(() => revive.m_DeathButtons.Count == 2, 5);
                foreach (DeathButton db in revive.m_DeathButtons)
                    db.Position = one.PrimaryCD.Center - new Vector2(32, 32);
                for (int answered = 1; answered <= 2; answered++)
                {
                    game.StepUntil(() => revive.m_lCurrentDB[0] != null, 5);
                    score = one.MissionScore;
                    game.Press(PlayerIndex.One, face[(int)revive.m_lCurrentDB[0].Button]);
                    // Each right button adds 5000, and player two revives only after the second
                    // answer; the earlier 0.95 penalty stays.
                    Assert.Equal(score + 5000, one.MissionScore);
                    Assert.Equal(answered == 2, two.IsAlive);
                }
                Assert.Empty(revive.m_DeathButtons);
                Assert.Equal(0.95f, revive.CargoPenalty, 3);
            }
        }

        [Fact]
        public void BattleshipBeamHurtsEveryPlayerInItItsKillCountsAndTheReviveClockRunsOnce()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three))
            {
                Level level = game.Field<Level>("level");
                Player one = game.Players.PlayerList[0], two = game.Players.PlayerList[1];
                // The right ship is built with the left as its partner, and the left's Friend is
                // set afterwards, so each points to the other.
                Battleship left = new Battleship(new Vector2(256, 256), null, 0, 3);
                Battleship right = new Battleship(new Vector2(256, 256), left, 0, 3);
                left.Friend = right;
                foreach (Battleship ship in new[] { left, right })
                {
                    // Both ships rotate with a beam and no turrets, at x 0 and x 1000 on the same
                    // height, and the players are placed between them.
                    ship.State = Battleship.AttackState.ROTATE;
                    Fields.Set(ship, "m_turretConfig", TurretConfig.Beam);
                    Fields.Set(ship, "m_iNumberOfTurrets", 0);
                    level.Phase.Enemies.Add(ship);
                }
                Fields.Set(left, "position", new Vector2(0, 200));
                Fields.Set(right, "position", new Vector2(1000, 200));

                // Both players stand in the beam; each one is hurt on its tick.
                foreach (Player ship in new[] { one, two })
                {
                    ship.MaxHealth = 100;
                    ship.Health = 100;
                    // With no shield, beam damage comes straight off health.
                    ship.Shield = 0;
                }
                // Shifting by the difference puts each ship's collision centre on the left
                // battleship's centre height, at x 500 and x 700.
                one.Position += new Vector2(500, left.PrimaryCD.Center.Y) - one.PrimaryCD.Center;
                two.Position += new Vector2(700, left.PrimaryCD.Center.Y) - two.PrimaryCD.Center;
                game.Step(2);
                Assert.True(one.Health < 100);
                Assert.True(two.Health < 100);

                // A beam that empties the hull kills, as a bullet does.
                two.Health = 1;
                // Both CheckCannon values are zeroed before two more frames, in which the beam
                // must kill player two from 1 health and count one death.
                left.CheckCannon = right.CheckCannon = 0;
                game.Step(2);
                Assert.False(two.IsAlive);
                Assert.Equal(1, two.TotalDeaths);

                // With two players alive the revive clock still runs at one second a second.
                float[] timers = Fields.Get<float[]>(level.DeathSequence, "m_lTimers");
                // Player two's revive timer is index 1; 60 frames are one second, checked to one
                // decimal place.
                float start = timers[1];
                game.Step(60);
                Assert.Equal(1.0f, timers[1] - start, 1);

                // An enemy missile fired to the right below its player turns up towards it.
                Missiles missiles = Fields.Get<Missiles>(level, "m_Missiles");
                // Spawned at player one's x but at y 650, below the ship; two frames later its
                // Direction must have turned negative.
                missiles.AddEnemyMissile(new Vector2(one.PrimaryCD.Center.X, 650), one, 0, Color.Red);
                game.Step(2);
                Assert.True(missiles.EnemyMissiles[0].Direction < 0);
            }
        }

        [Fact]
        public void AllDeadShowsRetryAndQuitWhereLeadsARestartsAndXQuitsToTheStoreWithoutCargo()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One))
            {
                Level level = game.Field<Level>("level");
                Map map = game.Field<Map>("m_Map");
                Player ship = game.Players.PlayerList[0];
                // Thirty frames of flight give a distance to compare against after the restart.
                game.Step(30);
                float travelled = map.DistanceTraveled;
                Assert.True(travelled > 0);

                ship.Health = 0;
                game.Step(2);
                Assert.True(level.AllPlayersAreDead);
                // The overlay is centred; the retry and quit prompts sit on its lower half.
                Texture2D overlay = game.Field<Texture2D>("m_tDiedOverlay");
                Texture2D retry = game.Field<Texture2D>("m_tDiedRetry");
                Texture2D quit = game.Field<Texture2D>("m_tDiedQuit");
                // For an overlay 200 high and prompts 40 high, top is 360 - 100 = 260, and promptY
                // is 260 + 100 + 40 - 10 + 20 = 410.
                int top = 360 - overlay.Height / 2, left = 640 - overlay.Width / 2, right = 640 + overlay.Width / 2;
                int promptY = top + overlay.Height / 2 + retry.Height - 10 + retry.Height / 2;
                // The overlay is red, the prompts grey: grey over it lifts the green.
                Color plain = Pixel(game, 640, top + 10);
                Assert.True(plain.R > 100 && plain.G < 100);
                // Retry is sampled at its middle when it starts 10 pixels left of the overlay, and
                // quit at its middle when it ends 10 pixels right of it.
                Assert.True(Pixel(game, left - 10 + retry.Width / 2, promptY).G > 100);
                Assert.True(Pixel(game, right + 10 - quit.Width / 2, promptY).G > 100);

                // A restarts the mission: the ship is alive again, the distance drops below what
                // had been flown, and the game screen stays.
                game.Press(PlayerIndex.One, Buttons.A, 2, 1);
                Assert.False(level.AllPlayersAreDead);
                Assert.True(ship.IsAlive);
                Assert.True(map.DistanceTraveled < travelled);
                Assert.Equal(ScreenOptions.GAME, game.Screen);

                // X instead quits to the store, where the 300 cargo is gone and the ship is alive
                // again.
                ship.Cargo = 300;
                ship.Health = 0;
                game.Step(2);
                game.Press(PlayerIndex.One, Buttons.X, 2, 1);
                game.StepUntilLoaded(ScreenOptions.STORE);
                Assert.Equal(0, game.Players.PlayerList[0].Cargo);
                Assert.True(ship.IsAlive);
            }
        }

        [Fact]
        public void ResultsStepThroughRankedBonusesAddThemToScoresAndSaveThem()
        {
            using (TestGame game = TestGame.Flying(PlayerIndex.One, PlayerIndex.Two))
            {
                Map map = game.Field<Map>("m_Map");
                EndEncounter results = game.Field<EndEncounter>("m_EndEncounter");
                Player one = game.Players.PlayerList[0], two = game.Players.PlayerList[1];
                // Player one hit 8 of 10 shots and killed 3; player two hit 1 of 5 and killed
                // none.
                one.ShotsFired = 10; one.ShotsHit = 8; one.DamageDealt = 30; one.EnemiesKilled = 3; one.MissionScore = 1000;
                two.ShotsFired = 5; two.ShotsHit = 1; two.DamageDealt = 5; two.EnemiesKilled = 0; two.MissionScore = 0;

                // The encounter ends while the lead holds A: the screen waits for a fresh press.
                Fields.Set(map, "m_bEndOfLevel", true);
                // The encounter ends during ten frames with A held: the results open on BASE and
                // stay there, with the 1000 mission score already added to the total.
                for (int i = 0; i < 10; i++)
                    Hold(game, PlayerIndex.One, Buttons.A);
                Assert.Equal(ScreenOptions.ENDENCOUNTER, game.Screen);
                Assert.Equal(EndEncounterScreens.BASE, results.EndEncounterScreen);
                Assert.Equal(1000, one.Score);

                // A is released on pad One, then pad Two presses A, and the screen stays on BASE,
                // because only a fresh press from the lead moves it on.
                game.Press(PlayerIndex.One, Buttons.None, 1, 1);
                game.Press(PlayerIndex.Two, Buttons.A);
                Assert.Equal(EndEncounterScreens.BASE, results.EndEncounterScreen);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(EndEncounterScreens.INDIVIDUAL, results.EndEncounterScreen);
                // Accuracy, kills and damage taken: 8000 + 750 + 5000 and 2000 + 0 + 5000.
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(1000 + 13750, one.MissionScore);
                Assert.Equal(7000, two.MissionScore);

                // Each category won is 1000 and a tie 500; the overall winner gets 2000 more.
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.Equal(EndEncounterScreens.COMPETITIVE, results.EndEncounterScreen);
                game.Press(PlayerIndex.One, Buttons.A);
                // Player one ends on 1000 + 13750 + 8000 = 22750 and player two on 7000 + 1000 =
                // 8000, and both totals are copied into Score.
                Assert.Equal(1000 + 13750 + 6000 + 2000, one.MissionScore);
                Assert.Equal(7000 + 1000, two.MissionScore);
                Assert.Equal(one.MissionScore, one.Score);
                Assert.Equal(two.MissionScore, two.Score);

                // The first mission heads home, so the results lead to the store.
                game.Press(PlayerIndex.One, Buttons.A);
                game.StepUntilLoaded(ScreenOptions.STORE);
                string saved = File.ReadAllText(Path.Combine(SaveDevice.RootDirectory, DeviceManagement.containerName, DeviceManagement.fileName_options));
                // The saved file must hold both totals, 22750 and 8000.
                Assert.Contains("22750", saved);
                Assert.Contains("8000", saved);
            }
        }

        [Fact]
        public void TutorialsPageOnWithAOrStartAndShowOncePerRun()
        {
            using (TestGame game = new TestGame())
            {
                game.JoinLead();
                game.StartMission(PlayerIndex.One);
                Map map = game.Field<Map>("m_Map");
                Player ship = game.Players.PlayerList[0];
                game.Step(20);
                // Twenty frames with the ship tutorial up leave the distance at zero; A does not
                // close it, but Start does, and without opening the pause.
                Assert.Equal(0, map.DistanceTraveled);
                game.Press(PlayerIndex.One, Buttons.A, 2, 2);
                Assert.False(game.Field<bool>("m_bTutorialShip"));
                game.Press(PlayerIndex.One, Buttons.Start, 2, 2);
                Assert.True(game.Field<bool>("m_bTutorialShip"));
                game.Step(10);
                Assert.True(map.DistanceTraveled > 0);
                Assert.False(game.Field<Pause>("m_Pause").Active);

                ship.Health = 0;
                game.Step(2);
                // Dying and quitting with X reaches the store, whose tutorial is still pending
                // after 5 frames.
                game.Press(PlayerIndex.One, Buttons.X, 2, 1);
                game.StepUntilLoaded(ScreenOptions.STORE);
                game.Step(5);
                Assert.False(game.Field<bool>("m_bTutorialStore"));
                // A press that lands on a slow frame still turns the page: the trial warning is
                // the last page.
                GamePad.SetTestState(PlayerIndex.One, new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                    new GamePadButtons(Buttons.A), new GamePadDPad()));
                // A is held through the two updates and released by the next Press; that turns one
                // page, and one more A finishes the tutorial.
                SlowFrame(game);
                game.Press(PlayerIndex.One, Buttons.None, 1, 2);
                Assert.False(game.Field<bool>("m_bTutorialStore"));
                game.Press(PlayerIndex.One, Buttons.A, 2, 2);
                Assert.True(game.Field<bool>("m_bTutorialStore"));

                game.Press(PlayerIndex.One, Buttons.Y, 2, 2);
                game.StepUntil(() => game.Screen == ScreenOptions.MAP, 60);
                Assert.False(game.Field<bool>("m_bTutorialMap"));
                GamePad.SetTestState(PlayerIndex.One, new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                    new GamePadButtons(Buttons.Start), new GamePadDPad()));
                // The map tutorial takes Start on a slow frame and ends on that one press without
                // pausing the game.
                SlowFrame(game);
                game.Press(PlayerIndex.One, Buttons.None, 1, 2);
                Assert.True(game.Field<bool>("m_bTutorialMap"));
                Assert.False(game.Field<Pause>("m_Pause").Active);

                // Back at the store the store runs at once.
                game.Press(PlayerIndex.One, Buttons.Y, 2, 2);
                game.StepUntil(() => game.Screen == ScreenOptions.STORE, 60);
                game.Step(2);
                // The store tutorial flag is already set two frames after coming back, so the
                // tutorial does not show a second time in the run.
                Assert.True(game.Field<bool>("m_bTutorialStore"));
                game.Press(PlayerIndex.One, Buttons.Y, 2, 2);
                game.StepUntil(() => game.Screen == ScreenOptions.MAP, 60);
            }
        }
    }
}
