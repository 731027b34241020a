/*
 * Holds static helpers and settings: one seeded Random behind wrapper methods, an ID counter,
 * volume settings kept in both double and float form, drop-count rolls per enemy type, an
 * offset-rotation helper and the player start positions read from Level_Config. All of this state
 * lives in static fields, so every caller shares the same random sequence and the same counter.
 */
using System;
using Microsoft.Xna.Framework;

namespace PaperCraft
{
    internal static class staticMembers
    {
        /// <summary>
        /// Seeded from the current UTC millisecond, which runs from 0 to 999, so only a thousand
        /// different sequences are possible.
        /// </summary>
        private static Random rand = new Random(DateTime.UtcNow.Millisecond);
        /// <summary>
        /// GetCounter increments before returning, so the first value handed out is 1.
        /// </summary>
        private static int counter = 0;
        private static double musicVolume = 0.7;
        private static double soundEffectsVolume = 0.7;
        private static float musicVolumeFloat = (float)0.7;
        private static float soundEffectsVolumeFloat = (float)0.7;
        public static double MusicVolume
        {
            get { return musicVolume; }
            set
            {
                musicVolume = value;
                // The double setters keep the float copies in step, but the float setters below do
                // not write back, so after a direct float write the two values can differ.
                musicVolumeFloat = (float)musicVolume;
            }
        }
        public static double SoundEffectsVolume
        {
            get { return soundEffectsVolume; }
            set
            {
                soundEffectsVolume = value;
                soundEffectsVolumeFloat = (float)soundEffectsVolume;
            }
        }
        public static float MusicVolumeFloat
        {
            get { return musicVolumeFloat; }
            set { musicVolumeFloat = value; }
        }
        public static float SoundEffectsVolumeFloat
        {
            get { return soundEffectsVolumeFloat; }
            set { soundEffectsVolumeFloat = value; }
        }
        // dont trust xna's random number genorator
        // - Just a shell for the random number thing.. in case we need to alter it in the future
        public static int Random() { return rand.Next(); }
        /// <summary>
        /// Returns 0 up to max − 1, as System.Random.Next does; the two-argument form includes min
        /// and excludes max.
        /// </summary>
        public static int Random(int max) { return rand.Next(max); }
        public static int Random(int min, int max) { return rand.Next(min, max); }
        public static int GetCounter()
        {
            counter++;
            return counter;
        }
        // so we can change it all easily if we wanna make the game spread farther
        public static int TotalDimensions()
        {
            return 4000;
        }
        public static int NumberOfMomentumPUs(EnemyType type)
        {
            int count = 0;
            // Each enemy type rolls the same way. A 1-in-100 chance (a roll of exactly 1) returns
            // that type's bonus directly; otherwise it makes Max rolls and counts those with
            // Random(100) <= percent. A roll passes on percent + 1 of the 100 values, so a percent
            // of 25 gives 26 percent per roll, and a Max of 4 yields 0 to 4. Types without a case
            // return 0.
            switch (type)
            {
                case EnemyType.ANGEL:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.Angel_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.Angel_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.Angel_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.CARRIER:
                // Carriers use the battleship drop settings.
                case EnemyType.BATTLESHIP:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.Battleship_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.Battleship_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.Battleship_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.BOWLER2:
                // Vampires use the Bowler2 drop settings.
                case EnemyType.VAMPIRE:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.Bowler2_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.Bowler2_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.Bowler2_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.BOWLER:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.Bowler_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.Bowler_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.Bowler_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.HULK:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.Hulk_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.Hulk_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.Hulk_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.ARC:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.ArcFlier_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.ArcFlier_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.ArcFlier_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
                case EnemyType.REF_SMALL_CANNON:
                    if (Random(100) == 1)
                    {
                        return Enemy_Drops_Config.SmallTurret_Momentum_Bonus;
                    }
                    for (int i = 0; i < Enemy_Drops_Config.SmallTurret_Momentum_Max; i++)
                    {
                        if (Random(100) <= Enemy_Drops_Config.SmallTurret_Momentum_Drop_Percent)
                        {
                            count++;
                        }
                    }
                    break;
            }
            return count;
        }
        /// <summary>
        /// Rotates the offset from startPos to endPos by dir and returns it relative to startPos,
        /// keeping its length r.
        /// </summary>
        public static Vector2 NewOffSet(Vector2 startPos, Vector2 endPos, float dir)
        {
            Vector2 n, v;
            n = new Vector2(startPos.X, endPos.Y);

            double y, r, theta;

            // theta = acos(|dy| / r) is the angle between the offset and the vertical axis; an r
            // of 0 gives theta 0 and a zero result.
            y = Math.Abs(n.Y - startPos.Y);
            r = Math.Sqrt(Math.Pow(startPos.X - endPos.X, 2) + Math.Pow(startPos.Y - endPos.Y, 2));

            if (r == 0)
                theta = 0;
            else
                theta = Math.Acos(y / r);

            // The quadrant fix turns theta into a bearing measured clockwise from screen-up, with
            // Y growing downward. Up-right keeps theta, down-right gives π − theta, down-left
            // gives π + theta, and up-left gives 2π − theta.
            if (!(endPos.X >= startPos.X && endPos.Y <= startPos.Y))
            {
                if (endPos.X >= startPos.X && endPos.Y >= startPos.Y)
                    theta = Math.PI - theta;
                else if (endPos.X <= startPos.X && endPos.Y >= startPos.Y)
                    theta = Math.PI + theta;
                else
                    theta = Math.PI * 2 - theta;
            }

            theta += dir;
            // Only sums above 2π are wrapped; a negative sum is left as is, which sin and cos
            // accept.
            while (theta > Math.PI * 2)
                theta -= Math.PI * 2;

            // Turns the bearing back into a vector. Example: start (0, 0) and end (0, −10) give r
            // = 10 and theta = 0; a dir of π/2 makes theta π/2 and the result (10, about 0), a
            // clockwise quarter turn on screen.
            v = new Vector2((float)(Math.Sin(theta) * r), (float)(Math.Cos(theta) * r) * -1);

            return v;
        }
        public static Vector2 GetStartingPosition(int i)
        {
            // Indices 0 to 3 pick the four configured starts, and any other value falls back to
            // StartX and StartY.
            switch (i)
            {
                case 0:
                    return new Vector2(Level_Config.Start1X, Level_Config.Start1Y);
                case 1:
                    return new Vector2(Level_Config.Start2X, Level_Config.Start2Y);
                case 2:
                    return new Vector2(Level_Config.Start3X, Level_Config.Start3Y);
                case 3:
                    return new Vector2(Level_Config.Start4X, Level_Config.Start4Y);
                default:
                    return new Vector2(Level_Config.StartX, Level_Config.StartY);
            }
        }
    }
}
