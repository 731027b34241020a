/*
 * Runs the revival minigame that starts when a player dies. Update picks up one newly dead player
 * per frame, spawns that player's bouncing DeathButtons and starts a timer; while any revival is
 * active it advances timers, moves buttons, reads gamepads and gives players with captured buttons
 * a current prompt to answer. Once every button of a death is marked correct, Succeeded restores
 * the dead player; a wrong press or an expired timer calls Failed, which clears all revivals and
 * lowers CargoPenalty. Per-player arrays are indexed by position in PlayerList, while buttons
 * refer to players by PlayerIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace PaperCraft
{
    class PlayerDeathSequence
    {
        #region Member Variables

        //Misc.
        public bool Active;
        ContentManager content;
        public int NumberCorrectNeeded = 1;

        //Textures
        Texture2D m_tA;
        Texture2D m_tB;
        Texture2D m_tX;
        Texture2D m_tY;
        Texture2D m_tAll;

        //Vectors
        Vector2 location = new Vector2();

        //Lists
        List<PlayerButtons> m_Buttons = new List<PlayerButtons>();
        /// <summary>
        /// Holds the buttons of every pending revival together; DeathIndex tells which death each
        /// belongs to.
        /// </summary>
        public List<DeathButton> m_DeathButtons = new List<DeathButton>();

        //Current timers, booleans, etc.
        public DeathButton[] m_lCurrentDB = new DeathButton[4];
        /// <summary>
        /// Indexed by position in PlayerList: m_lActive marks a revival in progress for player i,
        /// and m_lCurrentDB[i] is the button player i must currently answer.
        /// </summary>
        public bool[] m_lActive = new bool[4];
        /// <summary>
        /// Seconds since player i's revival began; set back to 0 whenever a revival ends.
        /// </summary>
        float[] m_lTimers = new float[4];

        /// <summary>
        /// Buttons to spawn at each player's next death; grows by one after every success or
        /// failure until ResetButtonCounts restores it.
        /// </summary>
        int[] m_SpawnNumber = new int[] { Level_Config.StartingNumberOfButtons, Level_Config.StartingNumberOfButtons, Level_Config.StartingNumberOfButtons, Level_Config.StartingNumberOfButtons };
        Players m_Players;
        gameAudio m_Audio;

        //Rotating Mask shit
        Texture coneMask;
        Effect rotMaskEffect;
        EffectParameter percentParameter;
        EffectParameter backParameter;
        EffectParameter frontParameter;
        EffectParameter TextureMask;
        /// <summary>
        /// Starts at 1 and drops with each failed revival, floored at 0.
        /// </summary>
        public float CargoPenalty = 1.0f;

        #endregion

        /// <summary>
        /// Creates one PlayerButtons per player present now; input is later matched to these by
        /// PlayerIndex.
        /// </summary>
        public PlayerDeathSequence(Players players, gameAudio audio)
        {
            m_Players = players;
            m_Audio = audio;
            foreach(Player p in m_Players.PlayerList)
            {
                m_Buttons.Add(new PlayerButtons(p.Index));
            }
        }

        /// <summary>
        /// Keeps the first ContentManager it is given; later calls load from that one and ignore c.
        /// </summary>
        public void LoadContent(ref ContentManager c)
        {
            if (content == null)
            {
                content = c;
            }

            m_tA = content.Load<Texture2D>("Buttons/facebutton_a");
            m_tB = content.Load<Texture2D>("Buttons/facebutton_b");
            m_tX = content.Load<Texture2D>("Buttons/facebutton_x");
            m_tY = content.Load<Texture2D>("Buttons/facebutton_y");
            m_tAll = content.Load<Texture2D>("Buttons/facebuttons");

            coneMask = content.Load<Texture>("Overlays/coneMask64");
            rotMaskEffect = content.Load<Effect>("RotMask");
            TextureMask = rotMaskEffect.Parameters["TextureMask"];
            percentParameter = rotMaskEffect.Parameters["percent"];
            backParameter = rotMaskEffect.Parameters["backColor"];
            frontParameter = rotMaskEffect.Parameters["frontColor"];

            // Mask texture and colours are set once here; only percent changes while drawing.
            TextureMask.SetValue(coneMask);
            backParameter.SetValue(Color.Gray.ToVector4());
            frontParameter.SetValue(Color.White.ToVector4());
        }

        public void Update(GameTime gameTime)
        {
            // Recomputed every frame from m_lActive below.
            Active = false;

            //Death Logic

            #region Player Death Triggers

            int index;
            for (index = 0; index < m_Players.PlayerList.Count; index++)
            {
                Player p = m_Players.PlayerList[index];
                // The break below handles only the first newly dead player per frame; any other is
                // picked up on a later frame.
                if ((!p.IsAlive) && (m_lActive[index] == false))
                {
                    // If this player was answering a prompt for someone else's revival, that
                    // revival fails first. This runs before m_lActive[index] is set, because
                    // Failed clears every slot's active flag and would otherwise cancel the new
                    // revival.
                    if (m_lCurrentDB[index] != null)
                    {
                        Failed(m_lCurrentDB[index].DeathIndex);
                    }
                    m_lTimers[index] = 0.0f;
                    m_lActive[index] = true;
                    SpawnButtons(p, index);

                    // Resetting every pad means buttons held at the moment of death do not count
                    // as presses.
                    foreach (PlayerButtons b in m_Buttons)
                    {
                        b.Reset();
                    }

                    break;
                }
            }

            #endregion

            foreach (bool lActive in m_lActive)
            {
                if (lActive)
                {
                    Active = true;
                }
            }

            if (!Active)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;



            #region Update Timers and Death Check

            for (int i = 0; i < m_lActive.Length; i++)
            {
                if (m_lActive[i])
                {
                    m_lTimers[i] += elapsed;
                }
                // The limit scales with player count, e.g. 5 seconds with 3 players gives 15
                // seconds. Inactive slots keep their timers at 0.
                if (m_lTimers[i] >= Level_Config.TotalSecondsAllowed * m_Players.PlayerList.Count)
                {
                    Failed(m_Players.PlayerList[i].Index);
                }
            }

            #endregion

            #region Update Deathbuttons

            // Buttons move before input is read.
            foreach (DeathButton db in m_DeathButtons)
            {
                db.Update(elapsed);
            }

            #endregion
            
            #region Player Input

            // Refreshes the Pressed flags that the matching below depends on.
            HandleInput();

            #endregion

            #region Activate/Capture new buttons

            Player player;
            bool captured;
            for (int i = 0; i < m_Players.PlayerList.Count; i++)
            {
                player = m_Players.PlayerList[i];
                captured = false;

                foreach (DeathButton db in m_DeathButtons)
                {
                    // First keep an activated button this player captured that is not yet pressed
                    // correctly, so the same prompt persists across frames.
                    if (db.Activated && db.PressedCorrectly != 1 && db.Index == player.Index)
                    {
                        captured = true;
                        m_lCurrentDB[i] = db;
                        break;
                    }
                }
                if (!captured)
                {
                    // Otherwise activate the first untouched button this player captured, giving
                    // it a random face button; buttons already pressed correctly are skipped.
                    foreach (DeathButton db in m_DeathButtons)
                    {
                        if (db.Captured && db.Index == player.Index && db.PressedCorrectly == -1)
                        {
                            db.Activate();
                            captured = true;
                            m_lCurrentDB[i] = db;
                            break;
                        }
                    }
                }
            #endregion

                if (captured)
                {
                    #region Automated Button Check
                    // Uses the captor's pad; the break at the end of the match stops after the
                    // first pad found.
                    foreach (PlayerButtons b in m_Buttons)
                    {
                        //Check all buttons of player to see if any match.
                        if (b.Index == m_lCurrentDB[i].Index)
                        {
                            //Check what deathbuttons button is and see if pressed button matches
                            switch (m_lCurrentDB[i].Button)
                            {
                                // Wrong buttons are tested before the right one, so a wrong and a
                                // right press in the same frame count as wrong. A wrong press
                                // costs score and fails the revival the button belongs to, and the
                                // inner break leaves the switch.
                                case ButtonOptions.A:
                                    if (b.PressedB || b.PressedX || b.PressedY)
                                    {
                                        player.MissionScore += Points_Config.IncorrectButtonPress;
                                        Failed(m_lCurrentDB[i].DeathIndex);
                                        break;
                                    }
                                    if (b.PressedA)
                                    {
                                        m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                        player.MissionScore += Points_Config.CorrectButtonPress;
                                        // After marking, any button of the same death still not at
                                        // 1 means the revival continues; e.g. with 3 buttons,
                                        // marking the third leaves none, so Succeeded runs.
                                        m_lCurrentDB[i].PressedCorrectly = 1;

                                        bool completed = true;
                                        foreach (DeathButton db in m_DeathButtons)
                                        {
                                            if (db.DeathIndex == m_lCurrentDB[i].DeathIndex && db.PressedCorrectly != 1)
                                            {
                                                completed = false;
                                                break;
                                            }
                                        }
                                        if (completed)
                                        {
                                            Succeeded(m_lCurrentDB[i].DeathIndex);
                                        }
                                        // Clearing the slot lets the next frame pick this player's
                                        // next captured button.
                                        m_lCurrentDB[i] = null;
                                        break;
                                    }
                                    break;

                                // Same flow as the A case with B as the expected button.
                                case ButtonOptions.B:
                                    if (b.PressedA || b.PressedX || b.PressedY)
                                    {
                                        player.MissionScore += Points_Config.IncorrectButtonPress;
                                        Failed(m_lCurrentDB[i].DeathIndex);
                                        break;
                                    }
                                    if (b.PressedB)
                                    {
                                        m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                        player.MissionScore += Points_Config.CorrectButtonPress;
                                        m_lCurrentDB[i].PressedCorrectly = 1;

                                        bool completed = true;
                                        foreach (DeathButton db in m_DeathButtons)
                                        {
                                            if (db.DeathIndex == m_lCurrentDB[i].DeathIndex && db.PressedCorrectly != 1)
                                            {
                                                completed = false;
                                                break;
                                            }
                                        }
                                        if (completed)
                                        {
                                            Succeeded(m_lCurrentDB[i].DeathIndex);
                                        }
                                        m_lCurrentDB[i] = null;
                                        break;
                                    }
                                    break;

                                // Same flow with X expected.
                                case ButtonOptions.X:
                                    if (b.PressedA || b.PressedB || b.PressedY)
                                    {
                                        player.MissionScore += Points_Config.IncorrectButtonPress;
                                        Failed(m_lCurrentDB[i].DeathIndex);
                                        break;
                                    }
                                    if (b.PressedX)
                                    {
                                        m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                        player.MissionScore += Points_Config.CorrectButtonPress;
                                        m_lCurrentDB[i].PressedCorrectly = 1;

                                        bool completed = true;
                                        foreach (DeathButton db in m_DeathButtons)
                                        {
                                            if (db.DeathIndex == m_lCurrentDB[i].DeathIndex && db.PressedCorrectly != 1)
                                            {
                                                completed = false;
                                                break;
                                            }
                                        }
                                        if (completed)
                                        {
                                            Succeeded(m_lCurrentDB[i].DeathIndex);
                                        }
                                        m_lCurrentDB[i] = null;
                                        break;
                                    }
                                    break;

                                // Same flow with Y expected.
                                case ButtonOptions.Y:
                                    if (b.PressedA || b.PressedB || b.PressedX)
                                    {
                                        player.MissionScore += Points_Config.IncorrectButtonPress;
                                        Failed(m_lCurrentDB[i].DeathIndex);
                                        break;
                                    }
                                    if (b.PressedY)
                                    {
                                        m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
                                        player.MissionScore += Points_Config.CorrectButtonPress;
                                        m_lCurrentDB[i].PressedCorrectly = 1;

                                        bool completed = true;
                                        foreach (DeathButton db in m_DeathButtons)
                                        {
                                            if (db.DeathIndex == m_lCurrentDB[i].DeathIndex && db.PressedCorrectly != 1)
                                            {
                                                completed = false;
                                                break;
                                            }
                                        }
                                        if (completed)
                                        {
                                            Succeeded(m_lCurrentDB[i].DeathIndex);
                                        }
                                        m_lCurrentDB[i] = null;
                                        break;
                                    }
                                    break;
                            }
                            break;
                        }
                    }
                    #endregion
                }
            }
        }

        #region Auxillary Functions

        /// <summary>
        /// Finds the dead player by PlayerIndex and restores health and shield. Momentum is scaled
        /// by elapsed time over TotalSecondsAllowed, truncated by the cast: momentum 100 after 3 of
        /// 10 seconds becomes 30.
        /// </summary>
        private void Succeeded(PlayerIndex index)
        {
            for (int i = 0; i < m_Players.PlayerList.Count; i++)
            {
                Player p = m_Players.PlayerList[i];
                if (p.Index == index)
                {
                    p.Health = p.MaxHealth;
                    p.Shield = p.MaxShield;
                    m_lCurrentDB[i] = null;
                    m_lActive[i] = false;
                    m_SpawnNumber[i] += 1;
                    p.Momentum = (int)(p.Momentum * (m_lTimers[i] / Level_Config.TotalSecondsAllowed));
                    m_lTimers[i] = 0.0f;

                    // Removing while walking forward shifts later items down, so DbIndex--
                    // re-checks the same position.
                    for (int DbIndex = 0; DbIndex < m_DeathButtons.Count; DbIndex++)
                    {
                        if (m_DeathButtons[DbIndex].DeathIndex == p.Index)
                        {
                            m_DeathButtons.RemoveAt(DbIndex);
                            DbIndex--;
                        }
                    }
                    break;
                }
            }
            // Active stays false only for the rest of this frame; Update rebuilds it from
            // m_lActive.
            m_Audio.PlaySound(audioType.UI_MENU_CONFIRM);
            Active = false;
        }
        /// <summary>
        /// Restores health and shield but zeroes momentum, then removes this death's buttons.
        /// </summary>
        private void Failed(PlayerIndex index)
        {
            for (int i = 0; i < m_Players.PlayerList.Count; i++)
            {
                Player p = m_Players.PlayerList[i];
                if (p.Index == index)
                {
                    p.Health = p.MaxHealth;
                    p.Shield = p.MaxShield;
                    p.Momentum = 0;
                    m_lCurrentDB[i] = null;
                    m_lActive[i] = false;
                    m_lTimers[i] = 0.0f;
                    m_SpawnNumber[i] += 1;
                    for (int DbIndex = 0; DbIndex < m_DeathButtons.Count; DbIndex++)
                    {
                        if (m_DeathButtons[DbIndex].DeathIndex == p.Index)
                        {
                            m_DeathButtons.RemoveAt(DbIndex);
                            DbIndex--;
                        }
                    }
                    break;
                }
            }

            // Each failure lowers the multiplier, e.g. 1.0 with a penalty of 0.25 becomes 0.75,
            // and after four such failures it is clamped at 0.
            CargoPenalty -= Level_Config.PenaltyForFailingRevival;
            // Clears all four slots, so every revival in progress loses its timer, prompt and
            // active flag, not just this one; buttons of other deaths stay in m_DeathButtons.
            for (int i = 0; i < m_lCurrentDB.Length; i++)
            {
                m_lCurrentDB[i] = null;
                m_lActive[i] = false;
                m_lTimers[i] = 0.0f;
            }
            if (CargoPenalty < 0.0f)
                CargoPenalty = 0.0f;
            Active = false;
            m_Audio.PlaySound(audioType.UI_MENU_DOWN);
        }

        /// <summary>
        /// Spawns m_SpawnNumber[index] buttons at the dead player's PrimaryCD centre, each a square
        /// the height of the sheet and each with its own random direction from the DeathButton
        /// constructor.
        /// </summary>
        private void SpawnButtons(Player player, int index)
        {
            Vector2 dimensions = new Vector2(m_tAll.Height, m_tAll.Height);
            for (int i = 0; i < m_SpawnNumber[index]; i++)
            {
                Animation a = new Animation(m_tAll, 0.3f, true);
                m_DeathButtons.Add(new DeathButton(player.PrimaryCD.Center, dimensions, a, Color.White, player.Index));
            }
        }

        /// <summary>
        /// Reads pads only for living players, so a dead player's PlayerButtons keep their previous
        /// flags; each property assignment updates that button's press edge.
        /// </summary>
        private void HandleInput()
        {
            GamePadState gamepadState;
            foreach (Player p in m_Players.PlayerList)
            {
                if (p.IsAlive)
                {
                    gamepadState = GamePad.GetState(p.Index);

                    foreach (PlayerButtons b in m_Buttons)
                    {
                        if (p.Index == b.Index)
                        {
                            b.A = (gamepadState.Buttons.A == ButtonState.Pressed ? true : false);
                            b.B = (gamepadState.Buttons.B == ButtonState.Pressed ? true : false);
                            b.X = (gamepadState.Buttons.X == ButtonState.Pressed ? true : false);
                            b.Y = (gamepadState.Buttons.Y == ButtonState.Pressed ? true : false);
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears timers, prompts, flags and all buttons; spawn counts and CargoPenalty are left
        /// alone, and ResetButtonCounts handles the counts.
        /// </summary>
        public void Reset()
        {
            Active = false;

            for (int i = 0; i < 4; i++)
            {
                m_lTimers[i] = 0.0f;
                m_lCurrentDB[i] = null;
                m_lActive[i] = false;
                m_DeathButtons.Clear();
            }
        }

        /// <summary>
        /// Nothing is drawn when no revival is active.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, bool gamePaused)
        {
            if (!Active)
                return;

            foreach (DeathButton db in m_DeathButtons)
            {
                // Only uncaptured buttons are drawn here; captured ones appear as the prompt icons
                // below.
                if (!db.Captured)
                {
                    for (int i = 0; i < m_Players.PlayerList.Count; i++)
                    {
                        // Finds the dead player's slot so the fill follows that death's timer,
                        // e.g. 5 seconds into a 10-second limit with 2 players gives 1 - 5/20 =
                        // 0.75.
                        if (m_Players.PlayerList[i].Index == db.DeathIndex)
                        {
                            // Shader fill runs from 1 down to 0 over the scaled time limit.
                            percentParameter.SetValue(1.0f - m_lTimers[i]/(Level_Config.TotalSecondsAllowed * m_Players.PlayerList.Count));
                            db.AnimPlayer.Draw(gameTime, spriteBatch, db.Position, SpriteEffects.None, 0.0f, db.ButtonColor, gamePaused);
                            break;
                        }
                    }
                }
            }

            #region Draw Timers

            // Draws a prompt for each player holding a current button, centred on that player's
            // PrimaryCD using the A texture's size for all four icons.
            for (int i = 0; i < m_Players.PlayerList.Count; i++)
            {
                Player p = m_Players.PlayerList[i];

                if (m_lCurrentDB[i] != null)
                {
                    location.X = p.PrimaryCD.Center.X - m_tA.Width/2;
                    location.Y = p.PrimaryCD.Center.Y - m_tA.Height/2;

                    // Same remaining-time fraction as above, taken from this slot's timer.
                    percentParameter.SetValue((1.0f - (m_lTimers[i])/(Level_Config.TotalSecondsAllowed * m_Players.PlayerList.Count)));

                    switch (m_lCurrentDB[i].Button)
                    {
                        case ButtonOptions.A:
                            spriteBatch.Draw(m_tA, location, Color.White);
                            break;
                        case ButtonOptions.B:
                            spriteBatch.Draw(m_tB, location, Color.White);
                            break;
                        case ButtonOptions.X:
                            spriteBatch.Draw(m_tX, location, Color.White);
                            break;
                        case ButtonOptions.Y:
                            spriteBatch.Draw(m_tY, location, Color.White);
                            break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Restores the starting spawn count for all four slots.
        /// </summary>
        public void ResetButtonCounts()
        {
            for (int i = 0; i < 4; i++)
                m_SpawnNumber[i] = Level_Config.StartingNumberOfButtons;
        }
    }
}
