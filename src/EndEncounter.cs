/*
 * Runs the end-of-encounter results overlay. LoadContent must run first. LevelOver then builds the
 * title from the selected refinery location, computes each player's bonuses through
 * CalculateBonuses and fills the individual and competitive bonus tables. Update polls the first
 * player's A button through HandleInput and advances a reveal timer. HandleInput steps the stage
 * from BASE to INDIVIDUAL and, with more than one player, on to COMPETITIVE before it sets
 * Finished. Draw shows each player's stats and reveals bonus cells one per time slot, adding each
 * revealed value to that player's scores, so m_nTimer, m_bDisplayAll and the added flags are
 * shared by all three.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Text;

namespace PaperCraft
{
    /// <summary>
    /// Stages of the overlay in the order HandleInput visits them; FINAL takes no input.
    /// </summary>
    enum EndEncounterScreens
    {
        BASE,
        INDIVIDUAL,
        COMPETITIVE,
        FINAL,
    }

    // Tracking the player bonuses.
    struct DrawBonus
    {
        /// <summary>
        /// Text shown for the cell; Draw shows it only when value is nonzero (individual) or
        /// positive (competitive).
        /// </summary>
        public string bonus;
        public Color color;
        /// <summary>
        /// Set once the cell has been revealed, so its value is added to the scores at most once
        /// although Draw runs every frame.
        /// </summary>
        public bool added;
        /// <summary>
        /// Points added to both MissionScore and Score when the cell is revealed.
        /// </summary>
        public int value;

        /// <summary>
        /// Takes an explicit color; LevelOver uses it for competitive cells colored by rank.
        /// </summary>
        public DrawBonus(string b, Color c, int v)
        {
            bonus = b;
            color = c;
            added = false;
            value = v;
        }
        /// <summary>
        /// Defaults the color to yellow; LevelOver uses it for individual cells.
        /// </summary>
        public DrawBonus(string b, int v)
        {
            bonus = b;
            color = Color.Yellow;
            added = false;
            value = v;
        }
    }

    /// <summary>
    /// LevelOver must run before Update or Draw, because HandleInput reads Players[0] and Players
    /// starts empty.
    /// </summary>
    class EndEncounter
    {
        ContentManager Content;
        gameAudio m_Audio;

        /// <summary>
        /// Current stage; HandleInput advances it, and Draw uses it to pick which bonus table to
        /// reveal.
        /// </summary>
        public EndEncounterScreens EndEncounterScreen;

        List<Player> Players = new List<Player>();
        List<Bonuses> PlayerBonuses = new List<Bonuses>();

        /// <summary>
        /// Whether A was down on the previous HandleInput call, so one press is acted on only once;
        /// starting true means A already held at the first call must be released before it counts.
        /// </summary>
        private bool PreviouslyPressedA = true;
        /// <summary>
        /// Set by HandleInput on a new A press after every cell of the last stage is shown;
        /// LevelOver clears it.
        /// </summary>
        public bool Finished;
        /// <summary>
        /// Set in LevelOver when the selected location has zero energy; it picks the ReturnToBase
        /// button over NextMission.
        /// </summary>
        bool ReturningToBase;
        /// <summary>
        /// Number of CalculateBonuses calls so far; each round raises the competitive amounts, and
        /// nothing in this class resets it.
        /// </summary>
        int BonusRounds;

        /// <summary>
        /// Scratch text sizes: m_nHeight is measured once in LoadContent, while m_nWidth is
        /// overwritten by every centred string.
        /// </summary>
        float m_nHeight, m_nWidth;
        float m_nColumnWidth, m_nColumnHeight;
        float m_nXOffset1, m_nYOffset1, m_nBonusOffset;
        /// <summary>
        /// m_nTimer counts seconds since the current stage began; m_nTimePerBonus is the delay
        /// between successive bonus cells.
        /// </summary>
        float m_nTimer, m_nTimePerBonus;
        /// <summary>
        /// When true, Draw shows every cell of the current table regardless of the timer, and also
        /// draws the continue button.
        /// </summary>
        bool m_bDisplayAll;
        string m_sTitle, m_sMain;
        /// <summary>
        /// Indexed [player, row]; four columns mean LevelOver handles at most four players.
        /// </summary>
        DrawBonus[,] IndividualBonuses = new DrawBonus[INDIVIDUALCOLUMNS, INDIVIDUALROWS];
        DrawBonus[,] CompetitiveBonuses = new DrawBonus[COMPETITIVECOLUMNS, COMPETITIVEROWS];

        public float Timer
        {
            get { return m_nTimer; }
            set { m_nTimer = value; }
        }

        Texture2D m_tReturnToBase, m_tNextMission, m_tBackground;
        /// <summary>
        /// m_tTemp is the button drawn at m_vButtonLocation once all cells are shown; HandleInput
        /// swaps it as the stage changes.
        /// </summary>
        Texture2D m_tPlayerBonuses, m_tRivalBonuses, m_tTemp;
        Vector2 m_vHudLocation, m_vValueLocation,
            m_vButtonLocation, m_vTitle;

        SpriteFont hudFont;

        /// <summary>
        /// Row counts equal the rows LevelOver fills in each table and also divide the stage's
        /// total reveal time.
        /// </summary>
        const int INDIVIDUALCOLUMNS = 4;
        const int INDIVIDUALROWS    = 7;
        const int COMPETITIVECOLUMNS = 4;
        const int COMPETITIVEROWS    = 8;

        /// <summary>
        /// Players stays empty until LevelOver supplies the list.
        /// </summary>
        public EndEncounter(gameAudio audio)
        {
            m_Audio = audio;
            EndEncounterScreen = EndEncounterScreens.BASE;
            Timer = 0;
            Finished = false;
            m_sMain = "End of Encounter";
            m_sTitle = "Title";
            m_nTimePerBonus = 0;
            m_bDisplayAll = false;
        }

        public void LoadContent(IServiceProvider services)
        {
            // Creates the ContentManager only on the first call; later calls reuse it.
            if (Content == null)
                Content = new ContentManager(services, "Content");
            hudFont = Content.Load<SpriteFont>("Fonts/Hud");

            m_tBackground = Content.Load<Texture2D>("Overlays/EndEncounter");
            m_tReturnToBase = Content.Load<Texture2D>("Buttons/ReturnToBase");
            m_tNextMission = Content.Load<Texture2D>("Buttons/NextMission");
            m_tPlayerBonuses = Content.Load<Texture2D>("Buttons/playerBonuses");
            m_tRivalBonuses = Content.Load<Texture2D>("Buttons/RivalBonuses");

            // Centres the background on the point (640, 360).
            m_vHudLocation = new Vector2(
            640 - (m_tBackground.Width / 2),
            360 - (m_tBackground.Height / 2));

            m_vValueLocation = m_vHudLocation + new Vector2(-20, 90);

            // Centres a button horizontally with its bottom 30 pixels above the background's
            // bottom edge; every button swap repeats this formula.
            m_vButtonLocation = new Vector2(
                640 - (m_tReturnToBase.Width / 2),
                360 + (m_tBackground.Height / 2) - m_tReturnToBase.Height - 30);

            // Layout in pixels: each player column is 165 wide and each row 39 tall, and bonus
            // text starts 50 left of the column's right edge.
            m_nColumnWidth = 165;
            m_nColumnHeight = 39;
            m_nBonusOffset = 50;

            // Row height comes from the main string and is not changed later; the width is
            // remeasured whenever the title changes.
            m_nHeight = hudFont.MeasureString(m_sMain).Y;
            m_nWidth = hudFont.MeasureString(m_sTitle).X;
            // Centres the title across the background and sets it 30 pixels plus 0.8 of a text
            // line below the top.
            m_vTitle = m_vHudLocation + new Vector2((m_tBackground.Width - m_nWidth) / 2, 30 + m_nHeight * 0.8f);
        }

        /// <summary>
        /// Runs input first, then advances the reveal timer for the two bonus stages; BASE and
        /// FINAL leave the timer alone.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            HandleInput();

            if (EndEncounterScreen == EndEncounterScreens.INDIVIDUAL)
            {
                // For example, with a 3 s total the timer stops growing once it reaches 3 s. Draw
                // can also push it forward past zero-value cells, so the limit may be reached
                // early.
                if (m_nTimer < Points_Config.IndividualBonusTotalTime)
                {
                    m_nTimer += elapsed;
                }
                else
                {
                    // Reaching the total shows every remaining cell, even those whose time slot
                    // Draw has not yet reached.
                    m_bDisplayAll = true;
                }
            }
            else if (EndEncounterScreen == EndEncounterScreens.COMPETITIVE)
            {
                if (m_nTimer < Points_Config.CompetitiveBonusTotalTime)
                {
                    m_nTimer += elapsed;
                }
                else
                {
                    m_bDisplayAll = true;
                }
            }
        }

        /// <summary>
        /// Prepares the overlay for a finished level: it resets to BASE, computes the bonuses,
        /// fills both tables and the title, picks the first button and adds each player's current
        /// MissionScore to Score.
        /// </summary>
        public void LevelOver(float cargoPenalty, Refinery rf, Map map, List<Player> p)
        {
            EndEncounterScreen = EndEncounterScreens.BASE;
            // BASE draws no bonus table, so this only makes the first button visible at once.
            m_bDisplayAll = true;
            Finished = false;
            Players = p;

            // Must come before the table fill, which indexes PlayerBonuses in the same player
            // order as p.
            CalculateBonuses();

            for (int i = 0; i < p.Count; i++)
            {
                // Draw places row i of either table beside stat row i+1, so rows 0, 1 and 3 (shots
                // fired, shots hit, damage dealt) get zero-value placeholders that are neither
                // scored nor shown.
                IndividualBonuses[i, 0] = new DrawBonus("", 0);
                IndividualBonuses[i, 1] = new DrawBonus("", 0);
                IndividualBonuses[i, 2] = new DrawBonus(PlayerBonuses[i].m_sAccuracyIndiv, PlayerBonuses[i].AccuracyBonus);
                IndividualBonuses[i, 3] = new DrawBonus("", 0);
                IndividualBonuses[i, 4] = new DrawBonus(PlayerBonuses[i].m_sMomentumIndiv, PlayerBonuses[i].MomentumBonus);
                IndividualBonuses[i, 5] = new DrawBonus(PlayerBonuses[i].m_sDamageTakenIndiv, PlayerBonuses[i].DamageTakenBonus);
                IndividualBonuses[i, 6] = new DrawBonus(PlayerBonuses[i].m_sEnemiesKilledIndiv, PlayerBonuses[i].EnemiesKilledBonus);
            }
            // Competitive rows follow the same order, with row 7, the mission bonus, beside the
            // level score.
            for (int i = 0; i < p.Count; i++)
            {
                CompetitiveBonuses[i, 0] = new DrawBonus(PlayerBonuses[i].m_sShotsFired, PlayerBonuses[i].ColorShotsFired, PlayerBonuses[i].C_ShotsFiredBonus);
                CompetitiveBonuses[i, 1] = new DrawBonus(PlayerBonuses[i].m_sShotsHit, PlayerBonuses[i].ColorShotsHit, PlayerBonuses[i].C_ShotsHitBonus);
                CompetitiveBonuses[i, 2] = new DrawBonus(PlayerBonuses[i].m_sAccuracy, PlayerBonuses[i].ColorAccuracy, PlayerBonuses[i].C_AccuracyBonus);
                CompetitiveBonuses[i, 3] = new DrawBonus(PlayerBonuses[i].m_sDamageDealt, PlayerBonuses[i].ColorDamageDealt, PlayerBonuses[i].C_DamageDealtBonus);
                CompetitiveBonuses[i, 4] = new DrawBonus(PlayerBonuses[i].m_sMomentum, PlayerBonuses[i].ColorMomentum, PlayerBonuses[i].C_MomentumBonus);
                CompetitiveBonuses[i, 5] = new DrawBonus(PlayerBonuses[i].m_sDamageTaken, PlayerBonuses[i].ColorDamageTaken, PlayerBonuses[i].C_DamageTakenBonus);
                CompetitiveBonuses[i, 6] = new DrawBonus(PlayerBonuses[i].m_sEnemiesKilled, PlayerBonuses[i].ColorEnemiesKilled, PlayerBonuses[i].C_EnemiesKilledBonus);
                CompetitiveBonuses[i, 7] = new DrawBonus(PlayerBonuses[i].m_sMissionScore, PlayerBonuses[i].ColorMissionScore, PlayerBonuses[i].C_MissionBonus);
            }

            StringBuilder sb = new StringBuilder();
            ReturningToBase = false;
            // Only the first location with SelectedLocation set is used; the break ends the
            // search.
            foreach (Refinery.Location l in rf.m_lLocations)
            {
                if (l.SelectedLocation)
                {
                    // Elapsed time is truncated to whole seconds and shown as minutes plus
                    // two-digit seconds: 125 s gives 2:05.
                    int total = (int)map.TimeElapsed;
                    // Zero energy marks the return-to-base case and later selects the ReturnToBase
                    // button.
                    if (l.Energy == 0)
                    {
                        // Returning to base
                        sb.AppendFormat("Mission Time: {0}:{1:D2}   Total Cargo Gathered: {2}",
                            (total / 60), (total % 60), Players[0].Cargo);
                        ReturningToBase = true;
                    }
                    else if (Players[0].Cargo + l.Gribnacks > Players[0].CargoLimit)
                    {
                        // When adding the location's Gribnacks would pass the cargo limit, only
                        // the free space is reported: limit 100, cargo 80 and 50 available shows
                        // 20.
                        sb.AppendFormat("Refinery Level: {0}   Mission Time: {1}:{2:D2}   Resources Collected: {3}",
                            l.Energy, (total / 60), (total % 60), Players[0].CargoLimit - Players[0].Cargo);
                    }
                    else
                    {
                        // Otherwise the full amount is reported, truncated to an int.
                        sb.AppendFormat("Refinery Level: {0}   Mission Time: {1}:{2:D2}   Resources Collected: {3}",
                            l.Energy, (total / 60), (total % 60), (int)l.Gribnacks);
                    }
                    break;
                }
            }
            // Assign titles + buttons
            m_sTitle = sb.ToString();
            // Remeasures and recentres for the new title text.
            m_nWidth = hudFont.MeasureString(m_sTitle).X;
            m_vTitle = m_vHudLocation + new Vector2((m_tBackground.Width - m_nWidth) / 2, 30 + m_nHeight * 0.8f);

            // BASE always offers the player-bonuses button first.
            m_vButtonLocation = new Vector2(
                640 - (m_tPlayerBonuses.Width / 2),
                360 + (m_tBackground.Height / 2) - m_tPlayerBonuses.Height - 30);
            m_tTemp = m_tPlayerBonuses;

            // Add scores from the bonuses.
            foreach (Player play in Players)
                play.Score += play.MissionScore;
        }

        /// <summary>
        /// Reads only the first player's gamepad and reacts to A only on the frame it goes down, so
        /// holding A advances at most one step.
        /// </summary>
        public void HandleInput()
        {
            Player player = Players[0];
            GamePadState pad = GamePad.GetState(player.Index);

            switch (EndEncounterScreen)
            {
                case EndEncounterScreens.BASE:
                    if (pad.Buttons.A == ButtonState.Pressed)
                    {
                        if (!PreviouslyPressedA)
                        {
                            EndEncounterScreen = EndEncounterScreens.INDIVIDUAL;
                            m_nTimer = 0;
                            // Restarts the reveal: with 2 players, 7 rows and a 3 s total, each
                            // cell gets 3/14 ≈ 0.21 s.
                            m_nTimePerBonus = Points_Config.IndividualBonusTotalTime / (INDIVIDUALROWS * Players.Count);
                            m_bDisplayAll = false;
                            // In multiplayer the button after this stage leads to rival bonuses;
                            // alone, ReturningToBase picks the final button.
                            if (Players.Count > 1)
                            {
                                m_vButtonLocation = new Vector2(
                                    640 - (m_tRivalBonuses.Width / 2),
                                    360 + (m_tBackground.Height / 2) - m_tRivalBonuses.Height - 30);
                                m_tTemp = m_tRivalBonuses;
                            }
                            else if (ReturningToBase)
                            {
                                m_vButtonLocation = new Vector2(
                                    640 - (m_tReturnToBase.Width / 2),
                                    360 + (m_tBackground.Height / 2) - m_tReturnToBase.Height - 30);
                                m_tTemp = m_tReturnToBase;
                            }
                            else
                            {
                                m_vButtonLocation = new Vector2(
                                    640 - (m_tNextMission.Width / 2),
                                    360 + (m_tBackground.Height / 2) - m_tNextMission.Height - 30);
                                m_tTemp = m_tNextMission;
                            }
                        }
                        // Set on any press, so a held A does not fire again on the next frame.
                        PreviouslyPressedA = true;
                    }
                    else
                    {
                        PreviouslyPressedA = false;
                    }
                    break;
                case EndEncounterScreens.INDIVIDUAL:
                    // Multiplayer: a new press while cells are still revealing only shows them
                    // all; the next new press moves on to COMPETITIVE.
                    if (Players.Count > 1)
                    {
                        if (pad.Buttons.A == ButtonState.Pressed)
                        {
                            if (!PreviouslyPressedA && m_bDisplayAll)
                            {
                                EndEncounterScreen = EndEncounterScreens.COMPETITIVE;
                                if (ReturningToBase)
                                {
                                    m_vButtonLocation = new Vector2(
                                        640 - (m_tReturnToBase.Width / 2),
                                        360 + (m_tBackground.Height / 2) - m_tReturnToBase.Height - 30);
                                    m_tTemp = m_tReturnToBase;
                                }
                                else
                                {
                                    m_vButtonLocation = new Vector2(
                                        640 - (m_tNextMission.Width / 2),
                                        360 + (m_tBackground.Height / 2) - m_tNextMission.Height - 30);
                                    m_tTemp = m_tNextMission;
                                }
                                m_nTimer = 0;
                                // The competitive reveal is also meant to finish in about 3
                                // seconds. With 2 players, each slot gets 3/(8*2) ≈ 0.19 s.
                                m_nTimePerBonus = Points_Config.CompetitiveBonusTotalTime / (COMPETITIVEROWS * Players.Count);
                                m_bDisplayAll = false;
                            }
                            else if (!PreviouslyPressedA)
                            {
                                m_bDisplayAll = true;
                                // Draw ignores the per-cell delay while m_bDisplayAll is true, and
                                // entering COMPETITIVE recomputes it.
                                m_nTimePerBonus = 3.0f;
                            }
                        }
                    }
                    else
                    {
                        // Single player: the first new press shows everything and marks A as held,
                        // so the check below cannot also fire in the same call; the next new press
                        // sets Finished.
                        if (pad.Buttons.A == ButtonState.Pressed && !m_bDisplayAll && !PreviouslyPressedA)
                        {
                            PreviouslyPressedA = true;
                            m_bDisplayAll = true;
                        }
                        if (pad.Buttons.A == ButtonState.Pressed && !PreviouslyPressedA && m_bDisplayAll)
                        {
                            Finished = true;
                        }
                    }

                    // Records A's state for both branches after their checks have run.
                    PreviouslyPressedA = pad.Buttons.A == ButtonState.Pressed;
                    break;
                case EndEncounterScreens.COMPETITIVE:
                    // Same two-press rule as single-player INDIVIDUAL: the first new press shows
                    // all cells, the next sets Finished.
                    if (pad.Buttons.A == ButtonState.Pressed && !m_bDisplayAll && !PreviouslyPressedA)
                    {
                        PreviouslyPressedA = true;
                        m_bDisplayAll = true;
                        m_nTimePerBonus = 3.0f;
                    }
                    if (pad.Buttons.A == ButtonState.Pressed && !PreviouslyPressedA && m_bDisplayAll)
                    {
                        Finished = true;
                    }

                    // Same press tracking as BASE.
                    if (pad.Buttons.A == ButtonState.Pressed)
                    {
                        PreviouslyPressedA = true;
                    }
                    else
                    {
                        PreviouslyPressedA = false;
                    }
                    break;
                // FINAL takes no input and leaves PreviouslyPressedA as it was.
                case EndEncounterScreens.FINAL:
                    break;
            }
        }

        /// <summary>
        /// Draws the background, the title and each player's stat column, then reveals the current
        /// stage's cells. Newly revealed values are added to MissionScore and Score here, with a
        /// sound, so the scoring happens in drawing rather than in Update.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_tBackground, m_vHudLocation, Color.White);

            // Draw end of game titles
            spriteBatch.DrawString(hudFont, m_sTitle, m_vTitle, Color.White);

            // Stat columns start 256 pixels right of the background's left edge, one 165-pixel
            // column per player.
            m_nXOffset1 = m_vHudLocation.X + 256;
            m_nYOffset1 = m_vHudLocation.Y + 112;
            Vector2 location1 = new Vector2(m_nXOffset1, m_nYOffset1);
            // Player Names
            foreach (Player play in Players)
            {
                // Each string is centred in its column by measuring it first; m_nWidth serves as
                // scratch.
                m_nWidth = hudFont.MeasureString(play.GamerTag).X;
                spriteBatch.DrawString(hudFont, play.GamerTag,
                    location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, 0), play.ShipColor);
                string temp;
                // Draw shots fired
                {
                    temp = play.ShotsFired.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight), Color.White);
                    // Draw shots hit
                    temp = play.ShotsHit.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 2), Color.White);
                    // Draw Accuracy
                    int accuracyPercent;
                    // Zero shots shows 0% without dividing; 7 hits from 9 shots shows 77%,
                    // truncated.
                    if (play.ShotsFired > 0)
                    {
                        accuracyPercent = (int)(((float)play.ShotsHit / play.ShotsFired) * 100);
                        temp = accuracyPercent.ToString() + "%";
                    }
                    else
                        temp = "0%";
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 3), Color.White);
                    // Draw Damage Dealt
                    temp = play.DamageDealt.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 4), Color.White);
                    // Draw Momentum
                    temp = play.Momentum.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 5), Color.White);
                    // Draw Damage Taken
                    temp = play.DamageTaken.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 6), Color.White);
                    // Draw Enemies Killed
                    temp = play.EnemiesKilled.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 7), Color.White);
                    // Draw Level Score
                    temp = play.MissionScore.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 8), Color.White);
                    // Draw Total Score
                    temp = play.Score.ToString();
                    m_nWidth = hudFont.MeasureString(temp).X;
                    spriteBatch.DrawString(hudFont, temp,
                        location1 + new Vector2(m_nColumnWidth / 2 - m_nWidth / 2, m_nColumnHeight * 9), Color.White);
                }
                // Moves to the next player's column.
                location1 += new Vector2(m_nColumnWidth, 0);
            }

            if (EndEncounterScreen == EndEncounterScreens.INDIVIDUAL)
            {
                m_nXOffset1 = m_vHudLocation.X + 256;
                // Bonus rows start 4 pixels below the stat rows; each row adds one row height
                // before drawing, so row i lands beside stat row i+1.
                m_nYOffset1 = m_vHudLocation.Y + 116;
                // -0.5235988 radians is -30 degrees, so bonus text is drawn slanted.
                float angle = -0.5235988f;
                Vector2 location2 = new Vector2(m_nXOffset1, m_nYOffset1);
                for (int i = 0; i < INDIVIDUALROWS; i++)
                {
                    m_nXOffset1 = m_vHudLocation.X + 256;
                    m_nYOffset1 += m_nColumnHeight;
                    for (int j = 0; j < Players.Count; j++)
                    {
                        if (!m_bDisplayAll)
                        {
                            // Cells are revealed row by row across players: cell k =
                            // i*Players.Count + j appears once the timer reaches
                            // k*m_nTimePerBonus. With 2 players and 0.2 s per cell, row 2 player 1
                            // is cell 5 and appears at 1.0 s. The break ends only this row; later
                            // rows are still checked but have higher thresholds.
                            if (m_nTimer < m_nTimePerBonus * (i * Players.Count + j))
                                break;
                        }
                        // Any nonzero value is awarded, including a negative one; the added flag
                        // keeps it to a single award.
                        if (!IndividualBonuses[j, i].added && IndividualBonuses[j, i].value != 0)
                        {
                            Players[j].MissionScore += IndividualBonuses[j, i].value;
                            Players[j].Score += IndividualBonuses[j, i].value;
                            IndividualBonuses[j, i].added = true;
                            m_Audio.PlaySound(audioType.UI_BONUS);
                        }
                        else if (!IndividualBonuses[j, i].added)
                        {
                            // A zero cell moves the timer forward one slot, so the next cell
                            // appears without a pause.
                            m_nTimer += m_nTimePerBonus;
                            IndividualBonuses[j, i].added = true;
                        }
                        m_nXOffset1 += m_nColumnWidth;
                        if (IndividualBonuses[j, i].value != 0)
                        {
                            // Draws a black copy one pixel down and right first, as a shadow under
                            // the colored text.
                            spriteBatch.DrawString(hudFont, IndividualBonuses[j, i].bonus,
                                                    new Vector2(m_nXOffset1 - m_nBonusOffset + 1, m_nYOffset1 + 1),
                                                    Color.Black, angle, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.DrawString(hudFont, IndividualBonuses[j, i].bonus,
                                                    new Vector2(m_nXOffset1 - m_nBonusOffset, m_nYOffset1),
                                                    IndividualBonuses[j, i].color, angle, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
                        }
                    }
                }
            }
            else if (EndEncounterScreen == EndEncounterScreens.COMPETITIVE)
            {
                m_nXOffset1 = m_vHudLocation.X + 256;
                m_nYOffset1 = m_vHudLocation.Y + 116;
                float angle = -0.5235988f;
                Vector2 location2 = new Vector2(m_nXOffset1, m_nYOffset1);
                for (int i = 0; i < COMPETITIVEROWS; i++)
                {
                    m_nXOffset1 = m_vHudLocation.X + 256;
                    m_nYOffset1 += m_nColumnHeight;
                    for (int j = 0; j < Players.Count; j++)
                    {
                        if (!m_bDisplayAll)
                        {
                            if (m_nTimer < m_nTimePerBonus * (i * Players.Count + j))
                                break;
                        }
                        // Unlike the individual table, only positive values are awarded or drawn;
                        // zero and below advance the timer instead.
                        if (!CompetitiveBonuses[j, i].added && CompetitiveBonuses[j, i].value > 0)
                        {
                            Players[j].MissionScore += CompetitiveBonuses[j, i].value;
                            Players[j].Score += CompetitiveBonuses[j, i].value;
                            CompetitiveBonuses[j, i].added = true;
                            m_Audio.PlaySound(audioType.UI_BONUS);
                        }
                        else if (!CompetitiveBonuses[j, i].added)
                        {
                            // Same timer skip as the individual table.
                            m_nTimer += m_nTimePerBonus;
                            CompetitiveBonuses[j, i].added = true;
                        }
                        m_nXOffset1 += m_nColumnWidth;
                        if (CompetitiveBonuses[j, i].value > 0)
                        {
                            spriteBatch.DrawString(hudFont, CompetitiveBonuses[j, i].bonus,
                                                    new Vector2(m_nXOffset1 - m_nBonusOffset + 1, m_nYOffset1 + 1),
                                                    Color.Black, angle, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.DrawString(hudFont, CompetitiveBonuses[j, i].bonus,
                                                    new Vector2(m_nXOffset1 - m_nBonusOffset, m_nYOffset1),
                                                    CompetitiveBonuses[j, i].color, angle, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
                        }
                    }
                }
            }

            // The continue button appears only after every cell is shown, whether by time or by a
            // press.
            if (m_bDisplayAll)
                spriteBatch.Draw(m_tTemp, m_vButtonLocation, Color.White);
        }

        /// <summary>
        /// Rebuilds PlayerBonuses in Players order. Individual bonuses come from each player's own
        /// stats. Competitive bonuses rank each player against the others on seven stats and split
        /// tied places' amounts, and a last pass ranks the competitive totals for the mission
        /// bonus.
        /// </summary>
        public void CalculateBonuses()
        {
            PlayerBonuses.Clear();
            int numPlayers = Players.Count;
            // amounts[k] is the bonus for place k+1; last place stays 0, and the fourth slot lets
            // DetermineBonus read up to rank+3.
            int[] amounts = new int[4] { 0, 0, 0, 0 };
            // rank counts rivals strictly better and ties counts rivals exactly equal; both are
            // reset after each stat.
            int rank = 0, ties = 0;

            // Calculate bonus amounts
            // Default values for 1 player
            switch (numPlayers)
            {
                case 2: amounts[0] = Points_Config.BaseLineForBonuses * (numPlayers - 1) + BonusRounds * Points_Config.BonusPerRoundSmall; break;
                // Example with 3 players, a baseline of 100 and round 0: first gets 200, second
                // 100 and third 0; later rounds add the per-round amounts.
                case 3: amounts[0] = Points_Config.BaseLineForBonuses * (numPlayers - 1) + BonusRounds * Points_Config.BonusPerRoundMedium;
                    amounts[1] = Points_Config.BaseLineForBonuses * (numPlayers - 2) + BonusRounds * Points_Config.BonusPerRoundSmall; break;
                case 4: amounts[0] = Points_Config.BaseLineForBonuses * (numPlayers - 1) + BonusRounds * Points_Config.BonusPerRoundLarge;
                    amounts[1] = Points_Config.BaseLineForBonuses * (numPlayers - 2) + BonusRounds * Points_Config.BonusPerRoundMedium;
                    amounts[2] = Points_Config.BaseLineForBonuses * (numPlayers - 3) + BonusRounds * Points_Config.BonusPerRoundSmall; break;
                // One player leaves every amount at 0, so only individual bonuses count.
                default: break;
            }

            // Store for all players
            foreach (Player play in Players)
            {
                Bonuses b = new Bonuses();

                // Calculate Individual Bonuses:
                if (play.ShotsFired > 0)
                    b.AccuracyBonus = (int)((float)play.ShotsHit / play.ShotsFired * Points_Config.MaxAccuracyBonus);
                if (play.EnemiesKilled > 0)
                    b.EnemiesKilledBonus = play.EnemiesKilled * Points_Config.BonusPerEnemyKilled;
                // Damage taken is subtracted from DamageBaseline, so a player past the baseline
                // gets a result of the opposite sign.
                b.DamageTakenBonus = (Points_Config.DamageBaseline - play.DamageTaken) * Points_Config.PointsPerDamage;
                b.MomentumBonus = Points_Config.PointsPerMomentum * play.Momentum;

                // Calculate Competitive Bonus:
                // SHOTS FIRED
                // Check to see if 1st, 2nd, 3rd or 4th place, determine ties if any.
                foreach (Player p in Players)
                {
                    // Skips the player itself; rank 0 means no rival did better.
                    if (p != play)
                    {
                        if (p.ShotsFired > play.ShotsFired)
                            rank++;
                        else if (p.ShotsFired == play.ShotsFired)
                            ties++;
                    }
                }

                // Determine bonus amount for individual bonus
                b.C_ShotsFiredBonus = DetermineBonus(amounts, rank, ties);
                b.ColorShotsFired = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // SHOTS HIT
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        if (p.ShotsHit > play.ShotsHit)
                            rank++;
                        else if (p.ShotsHit == play.ShotsHit)
                            ties++;
                    }
                }

                b.C_ShotsHitBonus = DetermineBonus(amounts, rank, ties);
                b.ColorShotsHit = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // ACCURACY
                float playerAccuracy = 0, rivalAccuracy = 0;
                if (play.ShotsFired > 0)
                    playerAccuracy = (int)((float)play.ShotsHit / play.ShotsFired * 100);
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        // Rivals with no shots count as 0%, the same as the player.
                        if (p.ShotsFired > 0)
                            rivalAccuracy = (int)((float)p.ShotsHit / p.ShotsFired * 100);
                        else
                            rivalAccuracy = 0;

                        if (rivalAccuracy > playerAccuracy)
                            rank++;
                        else if (rivalAccuracy == playerAccuracy)
                            ties++;
                    }
                }

                b.C_AccuracyBonus = DetermineBonus(amounts, rank, ties);
                b.ColorAccuracy = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // DAMAGE DEALT
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        if (p.DamageDealt > play.DamageDealt)
                            rank++;
                        else if (p.DamageDealt == play.DamageDealt)
                            ties++;
                    }
                }

                b.C_DamageDealtBonus = DetermineBonus(amounts, rank, ties);
                b.ColorDamageDealt = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // MOMENTUM
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        if (p.Momentum > play.Momentum)
                            rank++;
                        else if (p.Momentum == play.Momentum)
                            ties++;
                    }
                }

                b.C_MomentumBonus = DetermineBonus(amounts, rank, ties);
                b.ColorMomentum = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // DAMAGE TAKEN
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        // Reversed comparison: taking less damage is better, so each rival with
                        // less damage raises this player's rank.
                        if (p.DamageTaken < play.DamageTaken)
                            rank++;
                        else if (p.DamageTaken == play.DamageTaken)
                            ties++;
                    }
                }

                b.C_DamageTakenBonus = DetermineBonus(amounts, rank, ties);
                b.ColorDamageTaken = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // ENEMIES KILLED
                foreach (Player p in Players)
                {
                    if (p != play)
                    {
                        if (p.EnemiesKilled > play.EnemiesKilled)
                            rank++;
                        else if (p.EnemiesKilled == play.EnemiesKilled)
                            ties++;
                    }
                }

                b.C_EnemiesKilledBonus = DetermineBonus(amounts, rank, ties);
                b.ColorEnemiesKilled = DetermineColor(rank);
                rank = 0;
                ties = 0;

                // The total leaves out the mission bonus, which is ranked from it below.
                b.C_Total = b.C_ShotsFiredBonus + b.C_ShotsHitBonus + b.C_AccuracyBonus + b.C_DamageDealtBonus +
                    b.C_MomentumBonus + b.C_DamageTakenBonus + b.C_EnemiesKilledBonus;
                PlayerBonuses.Add(b);
            }

            // Ranks the competitive totals the same way; assigning through p1 changes the entry
            // stored in PlayerBonuses, because the code can only assign a member of a foreach
            // variable when Bonuses is a reference type.
            foreach (Bonuses p1 in PlayerBonuses)
            {
                rank = 0;
                ties = 0;
                foreach (Bonuses p2 in PlayerBonuses)
                {
                    if (p1 != p2)
                    {
                        if (p2.C_Total > p1.C_Total)
                            rank++;
                        else if (p2.C_Total == p1.C_Total)
                            ties++;
                    }
                }

                // Example with 2 players and equal totals: both get (amounts[0]+amounts[1])/2,
                // then the multiplier.
                p1.C_MissionBonus = DetermineBonus(amounts, rank, ties) * Points_Config.MissionBonusMultiplier;
                p1.ColorMissionScore = DetermineColor(rank);
            }

            // Incremented after every amount is used, so the first call pays round 0.
            BonusRounds++;
        }

        /// <summary>
        /// Averages the amounts of the places a tie covers, using integer division: 2 tied for
        /// first of 3, with amounts 200 and 100, each get 150. rank + ties is at most Players.Count
        /// - 1, so with up to four players every read stays inside the four slots.
        /// </summary>
        private int DetermineBonus(int[] amounts, int rank, int ties)
        {
            switch (ties)
            {
                case 0: return amounts[rank];
                case 1: return (amounts[rank] + amounts[rank + 1]) / 2;
                case 2: return (amounts[rank] + amounts[rank + 1] + amounts[rank + 2]) / 3;
                case 3: return (amounts[rank] + amounts[rank + 1] + amounts[rank + 2] + amounts[rank + 3]) / 4;
                default: return 0;
            }
        }

        /// <summary>
        /// Uses rank alone and ignores ties: rank 0 is first place even when tied, and rank 2 and
        /// beyond all get the third-place color.
        /// </summary>
        private Color DetermineColor(int rank)
        {
            switch (rank)
            {
                case 0: return Points_Config.FirstPlaceColor;
                case 1: return Points_Config.SecondPlaceColor;
                default: return Points_Config.ThirdPlaceColor;
            }
        }
    }
}
