using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PaperCraft.Tests
{
    /// <summary>
    /// The real game, stepped frame by frame with a fixed 60 Hz clock, its pads set by the test.
    /// </summary>
    class TestGame : PlatformerGame
    {
        static readonly TimeSpan Frame = TimeSpan.FromTicks(166666);
        // Every game stays referenced: a game left to the finalizer crashes the test host.
        static readonly List<TestGame> s_Games = new List<TestGame>();
        TimeSpan m_Total;

        public TestGame()
        {
            s_Games.Add(this);
            SaveDevice.RootDirectory = Directory.CreateTempSubdirectory().FullName;
            DeviceManagement.SaveDevice = null;
            for (int i = 0; i < 4; i++)
                GamePad.SetTestState((PlayerIndex)i, new GamePadState());
            RunOneFrame();
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            platform.GetType().GetProperty("IsActive").SetValue(platform, true);
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                m_Total += Frame;
                GameTime time = new GameTime(m_Total, Frame);
                Update(time);
                Draw(time);
            }
        }

        /// <summary>
        /// Steps until the screen reads as wanted, or fails after the given frames.
        /// </summary>
        public void StepUntil(Func<bool> done, int frames = 600)
        {
            for (int i = 0; i < frames && !done(); i++)
                Step();
            if (!done())
                throw new Exception("still on " + Screen + " after " + frames + " frames");
        }

        /// <summary>
        /// Holds the pad's buttons and sticks for some frames, then lets go for some frames.
        /// </summary>
        public void Press(PlayerIndex pad, Buttons buttons, int held = 2, int released = 2, Vector2 left = default(Vector2), Vector2 right = default(Vector2), float trigger = 0)
        {
            GamePad.SetTestState(pad, new GamePadState(new GamePadThumbSticks(left, right), new GamePadTriggers(trigger, 0),
                new GamePadButtons(buttons), new GamePadDPad()));
            Step(held);
            GamePad.SetTestState(pad, new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(),
                new GamePadButtons(), new GamePadDPad()));
            Step(released);
        }

        public T Field<T>(string name)
        {
            return (T)typeof(PlatformerGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        public void SetField(string name, object value)
        {
            typeof(PlatformerGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        internal ScreenOptions Screen
        {
            get { return Field<ScreenOptions>("screen"); }
        }

        internal Players Players
        {
            get { return Field<Players>("m_Players"); }
        }

        /// <summary>
        /// Passes the logo and joins the given pad as lead on the main menu.
        /// </summary>
        public void JoinLead(PlayerIndex pad = PlayerIndex.One)
        {
            Press(pad, Buttons.A);
            StepUntilLoaded(ScreenOptions.MAIN_MENU);
            Press(pad, Buttons.Start, 2, 10);
        }

        /// <summary>
        /// Steps until the screen is shown and its content loaded.
        /// </summary>
        public void StepUntilLoaded(ScreenOptions screen)
        {
            StepUntil(() => Screen == screen && !Field<bool>("loadScreen"));
        }

        /// <summary>
        /// From the main menu's Start item: the other pads join and ready on player select, the
        /// lead readies and starts the mission; the ship tutorial is showing when this returns.
        /// </summary>
        public void StartMission(PlayerIndex lead, params PlayerIndex[] others)
        {
            Press(lead, Buttons.A);
            StepUntilLoaded(ScreenOptions.NEW_GAME);
            foreach (PlayerIndex pad in others)
            {
                Press(pad, Buttons.A, 2, 20);
                Press(pad, Buttons.A, 2, 20);
            }
            // A pad's A is ignored for 0.25 s after its last action on player select.
            Step(20);
            Press(lead, Buttons.A, 2, 20);
            Press(lead, Buttons.Start);
            StepUntilLoaded(ScreenOptions.GAME);
        }

        /// <summary>
        /// Starts the mission and pages the ship tutorial away: the mission is flying.
        /// </summary>
        public void Fly(PlayerIndex lead, params PlayerIndex[] others)
        {
            StartMission(lead, others);
            for (int i = 0; i < 2 && !Field<bool>("m_bTutorialShip"); i++)
                Press(lead, Buttons.A);
            Assert.True(Field<bool>("m_bTutorialShip"));
        }

        /// <summary>
        /// A new game whose lead, with the other pads, is flying a mission.
        /// </summary>
        public static TestGame Flying(PlayerIndex lead, params PlayerIndex[] others)
        {
            TestGame game = new TestGame();
            game.JoinLead(lead);
            game.Fly(lead, others);
            return game;
        }

        /// <summary>
        /// Clears the pads but keeps the game: MonoGame's OpenAL sound cannot start again in a
        /// process once a game has shut it down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            for (int i = 0; i < 4; i++)
                GamePad.SetTestState((PlayerIndex)i, null);
        }
    }

    /// <summary>
    /// Reads and writes a field of any of the game's objects, private ones and those of base
    /// classes included.
    /// </summary>
    static class Fields
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object target, string name)
        {
            return (T)Find(target, name).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            Find(target, name).SetValue(target, value);
        }

        static FieldInfo Find(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(name);
        }
    }
}
