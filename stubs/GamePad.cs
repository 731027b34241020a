// Stand-in for the Xbox 360 controller, which these machines do not have. The game's own
// GamePad.GetState and GamePad.SetVibration calls reach this class, since it sits in the
// game's namespace. A pad reports, in this order: a state a test has set for it; a real
// controller connected to it; the keyboard, when the keyboard drives that pad (F1-F4 choose
// which; pad One at start); at rest but connected, when the keyboard has driven it before;
// otherwise not connected.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    /// <summary>
    /// Reads the four pads from a real controller, the keyboard or a test.
    /// </summary>
    static class GamePad
    {
        static PlayerIndex m_KeyboardPad = PlayerIndex.One;
        static HashSet<PlayerIndex> m_DrivenPads = new HashSet<PlayerIndex>() { PlayerIndex.One };
        static Dictionary<PlayerIndex, GamePadState> m_TestStates = new Dictionary<PlayerIndex, GamePadState>();

        /// <summary>
        /// Sets what a pad reports until cleared with null; for tests.
        /// </summary>
        public static void SetTestState(PlayerIndex index, GamePadState? state)
        {
            if (state.HasValue)
            {
                m_TestStates[index] = state.Value;
            }
            else
            {
                m_TestStates.Remove(index);
            }
        }

        public static GamePadState GetState(PlayerIndex index)
        {
            if (m_TestStates.ContainsKey(index))
            {
                return m_TestStates[index];
            }

            GamePadState real = Microsoft.Xna.Framework.Input.GamePad.GetState(index);
            if (real.IsConnected)
            {
                return real;
            }

            KeyboardState keys = Keyboard.GetState();
            Keys[] padKeys = { Keys.F1, Keys.F2, Keys.F3, Keys.F4 };
            for (int i = 0; i < padKeys.Length; i++)
            {
                if (keys.IsKeyDown(padKeys[i]))
                {
                    m_KeyboardPad = (PlayerIndex)i;
                    m_DrivenPads.Add(m_KeyboardPad);
                }
            }

            if (index == m_KeyboardPad)
            {
                return FromKeyboard(keys);
            }
            if (m_DrivenPads.Contains(index))
            {
                return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
            }
            return new GamePadState();
        }

        /// <summary>
        /// Rumbles a real controller; a keyboard or test pad has nothing to rumble.
        /// </summary>
        public static bool SetVibration(PlayerIndex index, float leftMotor, float rightMotor)
        {
            if (Microsoft.Xna.Framework.Input.GamePad.GetState(index).IsConnected)
            {
                return Microsoft.Xna.Framework.Input.GamePad.SetVibration(index, leftMotor, rightMotor);
            }
            return false;
        }

        /// <summary>
        /// WASD left stick, arrow keys right stick, Q left trigger, E left shoulder, K/Space A,
        /// L B, J X, I Y, Enter Start, Backspace Back, numpad 8/4/2/6 D-pad.
        /// </summary>
        static GamePadState FromKeyboard(KeyboardState keys)
        {
            Vector2 left = Axis(keys, Keys.A, Keys.D, Keys.S, Keys.W);
            Vector2 right = Axis(keys, Keys.Left, Keys.Right, Keys.Down, Keys.Up);
            float trigger = keys.IsKeyDown(Keys.Q) ? 1.0f : 0.0f;

            Buttons buttons = 0;
            Keys[] buttonKeys = { Keys.K, Keys.Space, Keys.L, Keys.J, Keys.I, Keys.Enter, Keys.Back, Keys.E };
            Buttons[] buttonValues = { Buttons.A, Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back, Buttons.LeftShoulder };
            for (int i = 0; i < buttonKeys.Length; i++)
            {
                if (keys.IsKeyDown(buttonKeys[i]))
                {
                    buttons |= buttonValues[i];
                }
            }

            GamePadDPad dPad = new GamePadDPad(Pressed(keys, Keys.NumPad8), Pressed(keys, Keys.NumPad2),
                Pressed(keys, Keys.NumPad4), Pressed(keys, Keys.NumPad6));
            return new GamePadState(new GamePadThumbSticks(left, right), new GamePadTriggers(trigger, 0.0f),
                new GamePadButtons(buttons), dPad);
        }

        static Vector2 Axis(KeyboardState keys, Keys negativeX, Keys positiveX, Keys negativeY, Keys positiveY)
        {
            Vector2 axis = Vector2.Zero;
            if (keys.IsKeyDown(negativeX)) axis.X -= 1.0f;
            if (keys.IsKeyDown(positiveX)) axis.X += 1.0f;
            if (keys.IsKeyDown(negativeY)) axis.Y -= 1.0f;
            if (keys.IsKeyDown(positiveY)) axis.Y += 1.0f;
            return axis;
        }

        static ButtonState Pressed(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
