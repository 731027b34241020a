/*
 * Tracks one gamepad's A, B, X and Y states and turns them into one-frame press events. Each
 * setter stores the previous value and raises its Pressed flag only on a released-to-held change.
 * The sequence assigns all four every frame and reads the Pressed flags afterwards.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace PaperCraft
{
    class PlayerButtons
    {
        /// <summary>
        /// Matched against Player.Index and DeathButton.Index to find the right pad.
        /// </summary>
        public PlayerIndex Index;
        bool a, olda;
        bool b, oldb;
        bool x, oldx;
        bool y, oldy;

        public bool A
        {
            get { return a; }
            // For example, old false and new true gives PressedA true; the next frame, still held,
            // gives old true and new true, so PressedA drops back to false.
            set
            {
                olda = a;
                a = value;
                if ((!olda) && a)
                {
                    PressedA = true;
                }
                else
                {
                    PressedA = false;
                }
            }
        }
        public bool B
        {
            get { return b; }
            set
            {
                oldb = b;
                b = value;
                if ((!oldb) && b)
                {
                    PressedB = true;
                }
                else
                {
                    PressedB = false;
                }
            }
        }
        public bool X
        {
            get { return x; }
            set
            {
                oldx = x;
                x = value;
                if ((!oldx) && x)
                {
                    PressedX = true;
                }
                else
                {
                    PressedX = false;
                }
            }
        }
        public bool Y
        {
            get { return y; }
            set
            {
                oldy = y;
                y = value;
                if ((!oldy) && y)
                {
                    PressedY = true;
                }
                else
                {
                    PressedY = false;
                }
            }
        }
        public bool PressedA;
        public bool PressedB;
        public bool PressedX;
        public bool PressedY;

        public PlayerButtons(PlayerIndex index)
        {
            Index = index;
            a = olda = PressedA = false;
            b = oldb = PressedB = false;
            x = oldx = PressedX = false;
            y = oldy = PressedY = false;
        }

        /// <summary>
        /// Marks every button as held both now and before, so the next assignment of true raises no
        /// press; a button must be seen released before it can register again. The Pressed flags
        /// themselves are left as they were.
        /// </summary>
        public void Reset()
        {
            a = b = x = y = olda = oldb = oldx = oldy = true;
        }
    }
}
