/*
 * Runs a per-player stat allocation screen in which each player steers a crosshair inside a
 * triangle whose corners stand for attack, shield and impulse. TrackPlayer makes one profile per
 * PlayerIndex, and Enable snapshots each profile's attributes as a baseline.
 * UpdateTacInputForPlayer moves the crosshair, keeps it inside the triangle, mirrors it onto a
 * mini triangle and recomputes stats. Each stat's share falls with the distance from its corner
 * and is scaled by the player's total MW into impulse, shield, missiles, rate of fire and turrets.
 * LoadContent must run before TrackPlayer or Draw, since both read its textures and fonts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    class TacTriangle
    {
        private const int MAX_TAC_PLAYERS = 4;
        /// <summary>
        /// These speeds are multiplied by thumbstick input and elapsed seconds. Full deflection
        /// moves the big crosshair 250 pixels a second and the mini crosshair 50.
        /// </summary>
        private const float CrosshairMoveSpeed = 250;
        private const float MiniCrossHairSpeed = 50;
        /// <summary>
        /// Set by Enable and cleared by Disable. Draw renders only while this is true.
        /// </summary>
        private bool m_bEnabled;
        /// <summary>
        /// Holds one profile per tracked PlayerIndex, because TrackPlayer skips duplicates. Every
        /// lookup scans this list in order.
        /// </summary>
        private List<PlayerTacProfile> m_Profiles = new List<PlayerTacProfile>();

        /// <summary>
        /// Set in LoadContent to half the cursor texture's size. Draw subtracts it, so a stored
        /// crosshair position is the cursor's centre.
        /// </summary>
        private Vector2 m_vTacCrosshairOffset = new Vector2(0, 0);

        /// <summary>
        /// Created on the first LoadContent call and reused by later calls.
        /// </summary>
        private ContentManager m_ContentManager;
        private SpriteFont m_TacStatFont;
        private SpriteFont m_GamerTagFont;
        private Texture2D m_TacTriangleTexture;
        private Texture2D m_TacTriangleCursor;
        private Texture2D m_MiniTacTexture;
        private Vector2 m_vTacTriangle;
        private Vector2 m_vMiniTacTriangle;

        /// <summary>
        /// Rate-of-fire drop per attack MW while only one turret is active. LoadContent fills it
        /// in.
        /// </summary>
        private float SpeedPerMW;

        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes affect this screen.
        /// </summary>
        public List<PlayerTacProfile> Profiles
        {
            get { return m_Profiles; }
        }

        public bool Enabled
        {
            get { return m_bEnabled; }
        }
        public TacTriangle() 
        {
           
        }
        /// <summary>
        /// Loads every texture and font the screen uses and derives SpeedPerMW. Calling it again
        /// reuses the existing content manager.
        /// </summary>
        public void LoadContent(IServiceProvider services)
        {
            if (m_ContentManager == null)
            {
                m_ContentManager = new ContentManager(services, "Content");
            }

            m_TacTriangleTexture = m_ContentManager.Load<Texture2D>("Backgrounds/TacTriangle/Tac_Triangle");
            m_TacTriangleCursor = m_ContentManager.Load<Texture2D>("Overlays/crosshair");
            m_MiniTacTexture = m_ContentManager.Load<Texture2D>("Overlays/MiniTac");
            m_vTacTriangle = new Vector2(m_TacTriangleTexture.Width, m_TacTriangleTexture.Height);
            m_vMiniTacTriangle = new Vector2(m_MiniTacTexture.Width, m_MiniTacTexture.Height);

            // These are integer halves, so an odd width such as 33 gives an offset of 16.
            m_vTacCrosshairOffset = new Vector2(m_TacTriangleCursor.Width / 2, m_TacTriangleCursor.Height / 2);

            m_TacStatFont = m_ContentManager.Load<SpriteFont>("Fonts/TacTriangle");
            m_GamerTagFont = m_ContentManager.Load<SpriteFont>(Tac_Triangle_Config.GamerTagFont);
          
            // For example, ROFUpperBounds 1.0, ROFLowerBounds 0.2 and TurretsPerMW 10 give 0.08. A
            // single turret then slows from 1.0 toward 0.2 as attack MW climbs from 0 to 10.
            SpeedPerMW = (Tac_Triangle_Config.ROFUpperBounds - Tac_Triangle_Config.ROFLowerBounds) / Tac_Triangle_Config.TurretsPerMW;
        }
        /// <summary>
        /// Adds a profile only for a PlayerIndex not yet tracked. A repeat call keeps the existing
        /// gamer tag and colour. It always returns false, because bOverLimit is never set.
        /// </summary>
        public bool TrackPlayer(PlayerIndex index, string playerGamerTag, Color playerColor)
        {
            bool bOverLimit = false;
            bool foundPlayer = false;
            // First check if we've already starting tracking the player
            foreach (PlayerTacProfile profile in m_Profiles)
            {
                if (profile.PlayerIndex == index)
                {
                    foundPlayer = true;
                    break;
                }
            }

            if (!foundPlayer)
            {
                //Create a new profile for the player
                PlayerTacProfile newProfile = new PlayerTacProfile();
                newProfile.PlayerIndex = index;
                newProfile.GamerTag = playerGamerTag;
                newProfile.Color = playerColor;
                // The mini crosshair starts at the mini texture's centre and the big one at the
                // configured start. The two are not kept in step until ConvertPositions runs on
                // the first move.
                newProfile.MiniCrosshairPosition = new Vector2(m_MiniTacTexture.Width / 2, m_MiniTacTexture.Height / 2);
                newProfile.CrosshairPosition = Tac_Triangle_Config.StartingTacCoordinate;
                m_Profiles.Add(newProfile);
            }
            return bOverLimit;
        }
        /// <summary>
        /// Snapshots each profile's current attributes as OriginalAttributes, the baseline Draw
        /// uses to colour impulse and missile changes. A profile tracked after this call gets no
        /// snapshot until Enable runs again.
        /// </summary>
        public void Enable()
        {
            m_bEnabled = true;

            foreach (PlayerTacProfile profile in m_Profiles) 
            {
                profile.OriginalAttributes = profile.Attributes.Clone();
            }
        }
        public void Disable()
        {
            m_bEnabled = false;
        }
        /// <summary>
        /// Returns the matching profile's live attributes object, so a caller's edits change that
        /// profile. An untracked index gets a fresh default TacTriangleAttributes instead.
        /// </summary>
        public TacTriangleAttributes GetTacAttributesForPlayer(PlayerIndex index)
        {
            foreach (PlayerTacProfile profile in m_Profiles)
            {
                if (profile.PlayerIndex == index)
                {
                    return profile.Attributes;
                }
            }
            return new TacTriangleAttributes();
        }
        /// <summary>
        /// Stores the player's MW inputs and recomputes stats at the unchanged crosshair position,
        /// so a new reactor or momentum value reshapes stats without moving the cursor. An
        /// untracked index is ignored.
        /// </summary>
        public void SetPlayerTacAttributes(PlayerIndex index, float reactor, float momentum, int turretCount)
        {
            for (int i = 0; i < m_Profiles.Count; i++)
            {
                if (m_Profiles[i].PlayerIndex == index)
                {
                    m_Profiles[i].Reactor = reactor;
                    m_Profiles[i].Momentum = momentum;
                    m_Profiles[i].TurretCount = turretCount;

                    UpdateAttributesForPlayer(i, m_Profiles[i].CrosshairPosition);

                    return;
                }
            }
        }
        /// <summary>
        /// Returns early on zero input or an untracked index. In mini mode it moves the mini
        /// crosshair and maps it onto the big triangle; otherwise it moves the big position
        /// directly. Either way, the result is clamped into the triangle, stored, mapped back to
        /// the mini triangle and used to recompute stats.
        /// </summary>
        public void UpdateTacInputForPlayer(PlayerIndex index, Vector2 thumbstickInput, float elapsedTime, bool usingMiniTac)
        {
            if (thumbstickInput != Vector2.Zero)
            {
                for (int i = 0; i < m_Profiles.Count; i++)
                {
                    if (m_Profiles[i].PlayerIndex == index)
                    {
                        Vector2 newCrosshairPosition = Vector2.Zero;

                        if (usingMiniTac)
                        {
                            m_Profiles[i].MiniCrosshairPosition += thumbstickInput * MiniCrossHairSpeed * elapsedTime;
                            // Maps the moved mini position onto the big triangle, so the next line
                            // picks up the move in big-triangle pixels.
                            ConvertPositions(false, i);

                            newCrosshairPosition = m_Profiles[i].CrosshairPosition;
                        }
                        else
                        {
                            newCrosshairPosition = m_Profiles[i].CrosshairPosition + thumbstickInput * CrosshairMoveSpeed * elapsedTime;

                            ConvertPositions(true, i);
                        }

                        //Ensure the newCrosshairPosition is inside the Tac Triangle
                        if (!IsPointInsideTacTriangle(newCrosshairPosition))
                        {
                            // Moves the point onto the nearest corner or edge case chosen in
                            // ConstrainCrosshairToTacTriangle.
                            ConstrainCrosshairToTacTriangle(ref newCrosshairPosition);
                        }

                        m_Profiles[i].CrosshairPosition = newCrosshairPosition;

                        // Remaps the stored, clamped big position onto the mini triangle. A mini
                        // crosshair pushed outside is pulled back to match.
                        ConvertPositions(true, i);

                        UpdateAttributesForPlayer(i, newCrosshairPosition);

                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Linearly maps between two pixel boxes: the big one spans X 377 to 903 and Y 81 to 537,
        /// the mini one X 25 to 129 and Y 22 to 112. True writes the mini position from the big
        /// one; false does the reverse. For example, big X 640 gives (640 - 377) / 526 = 0.5, so
        /// mini X is 25 + 104 * 0.5 = 77.
        /// </summary>
        private void ConvertPositions(bool BigToSmall, int index)
        {
            // PlayerTacProfile is a class, so writing through this local updates the list entry.
            PlayerTacProfile profile = m_Profiles[index];
            if(BigToSmall)
            {
                // use the big xhair position to set the mini xhair position
                float xPercent = (profile.CrosshairPosition.X - 377) / (903 - 377);
                float yPercent = (profile.CrosshairPosition.Y - 81) / (537 - 81);

                profile.MiniCrosshairPosition.X = 25 + 104 * xPercent;
                profile.MiniCrosshairPosition.Y = 22 + 90 * yPercent;
            }
            else
            {
                float xPercent = (profile.MiniCrosshairPosition.X - 25) / (129 - 25);
                float yPercent = (profile.MiniCrosshairPosition.Y - 22) / (112 - 22);

                profile.CrosshairPosition.X = 377 +  (903 - 377) * xPercent;
                profile.CrosshairPosition.Y = 81 + (537 - 81) * yPercent;
            }
        }

        /// <summary>
        /// For each of attack, shield and impulse, stores the new share and its change from the
        /// previous share. Draw colours the shield and rate-of-fire values by the sign of those
        /// changes. The shares are then turned into stats.
        /// </summary>
        private void UpdateAttributesForPlayer(int profileIndex, Vector2 newCrosshairPosition)
        {
            // Update the TacTriangle percentages based on the new crosshair position
            float oldAttackPercentage = m_Profiles[profileIndex].AttackPercent;
            m_Profiles[profileIndex].AttackPercent = CalculateTacTrianglePercentage(newCrosshairPosition, Tac_Triangle_Config.AttackMaxPosition);
            m_Profiles[profileIndex].AttackPercentDifference = m_Profiles[profileIndex].AttackPercent - oldAttackPercentage;

            float oldShieldPercentage = m_Profiles[profileIndex].ShieldPercent;
            m_Profiles[profileIndex].ShieldPercent = CalculateTacTrianglePercentage(newCrosshairPosition, Tac_Triangle_Config.ShieldMaxPosition);
            m_Profiles[profileIndex].ShieldPercentDifference = m_Profiles[profileIndex].ShieldPercent - oldShieldPercentage;

            float oldImpulsePercentage = m_Profiles[profileIndex].ImpulsePercent;
            m_Profiles[profileIndex].ImpulsePercent = CalculateTacTrianglePercentage(newCrosshairPosition, Tac_Triangle_Config.ImpulseMaxPosition);
            m_Profiles[profileIndex].ImpulsePercentDifference = m_Profiles[profileIndex].ImpulsePercent - oldImpulsePercentage;

            //Once we have the new perentages for our stats, translate the percentages to actual stats
            ApplyTacPercentagesToStats(m_Profiles[profileIndex]);
        }
        private void ApplyTacPercentagesToStats(PlayerTacProfile profile)
        {
            // Every stat below is a share of this total.
            float totalMW = profile.GetTotalMW();

            //First translate our impulse percent to an actual impulse value
            profile.Attributes.Impulse = Tac_Triangle_Config.ImpulsePerMW * profile.ImpulsePercent * totalMW;
            // A crosshair farther than TacMaxDistance from a corner gives a negative share, so
            // stats are clamped at zero.
            profile.Attributes.Impulse = MathHelper.Max(0, profile.Attributes.Impulse);

            //Next translate our shield percentage to an actual shield value
            float currentShieldPercentage = 1;
            if (profile.Attributes.ShieldMax > 0)
            {
                currentShieldPercentage = profile.Attributes.ShieldHP / profile.Attributes.ShieldMax;
            }
            profile.Attributes.ShieldMax = Tac_Triangle_Config.ShieldPerMW * profile.ShieldPercent * totalMW;
            profile.Attributes.ShieldMax = MathHelper.Max(0, profile.Attributes.ShieldMax);
            profile.Attributes.ShieldHP = profile.Attributes.ShieldMax * currentShieldPercentage;

            //Next take our attack percentage and calculate Missle Capacity, ROF, and Turrets
            profile.Attributes.MissileCapacity = Tac_Triangle_Config.MissilesPerMW * profile.AttackPercent * totalMW + 1;
            profile.Attributes.MissileCapacity = MathHelper.Max(0, profile.Attributes.MissileCapacity);

            // One turret, plus one for each full TurretsPerMW of attack MW. With TurretsPerMW 10,
            // 25 attack MW gives 1 + 2 = 3 turrets.
            int turretCount = 1 + (int)((profile.AttackPercent * totalMW) / Tac_Triangle_Config.TurretsPerMW);

            if (turretCount > 1)
            {
                // The attack MW left inside the current turret step, e.g. 25 % 10 = 5.
                float percentOfAttack = profile.AttackPercent * totalMW % Tac_Triangle_Config.TurretsPerMW;
                // This equals ROFLowerBounds * (3 - 2 / turretCount). With a lower bound of 0.2
                // and 3 turrets, it is 0.2 + 0.4 * 2/3 ≈ 0.467, so each added turret starts at a
                // slower rate.
                float inTurretLowerROF = Tac_Triangle_Config.ROFLowerBounds + Tac_Triangle_Config.ROFLowerBounds * 2 * (1 - (1f / turretCount));
                // With the numbers above, (0.467 - 0.2) / 10 ≈ 0.0267 per MW, and 5 leftover MW
                // bring the rate to about 0.333.
                float inTurretROFSpeedPerMW = (inTurretLowerROF - Tac_Triangle_Config.ROFLowerBounds) / Tac_Triangle_Config.TurretsPerMW;

                profile.Attributes.RateOfFire = inTurretLowerROF - (inTurretROFSpeedPerMW * percentOfAttack);
            }
            else
            {
                // Falls linearly from ROFUpperBounds by SpeedPerMW per attack MW. With the
                // LoadContent example, 5 attack MW gives 1.0 - 0.4 = 0.6.
                profile.Attributes.RateOfFire = Tac_Triangle_Config.ROFUpperBounds - (profile.AttackPercent * totalMW) * SpeedPerMW;
            }

            // Draw shows the reciprocal of this as shots per second.
            profile.Attributes.RateOfFire = MathHelper.Max(0, profile.Attributes.RateOfFire);
            profile.Attributes.Turrets = turretCount;
        }
        
        /// <summary>
        /// Pulls an outside point back onto the triangle. A point past the shield or attack corner,
        /// or at or above the impulse corner's Y, snaps to that corner. A point at or beyond the
        /// attack corner's Y moves to that Y. Otherwise Y is kept and X is moved onto the
        /// shield–impulse or attack–impulse edge, depending on which side of the impulse X it lies.
        /// </summary>
        private void ConstrainCrosshairToTacTriangle(ref Vector2 crosshairPosition)
        {
            //From the ShieldMaxPosition
            float deltaY;
            float deltaX;
            float slope;

            if (crosshairPosition.X <= Tac_Triangle_Config.ShieldMaxPosition.X && crosshairPosition.Y >= Tac_Triangle_Config.ShieldMaxPosition.Y)
            {
                crosshairPosition = Tac_Triangle_Config.ShieldMaxPosition;
            }
            else if (crosshairPosition.Y <= Tac_Triangle_Config.ImpulseMaxPosition.Y)
            {
                crosshairPosition = Tac_Triangle_Config.ImpulseMaxPosition;
            }
            else if (crosshairPosition.X >= Tac_Triangle_Config.AttackMaxPosition.X && crosshairPosition.Y >= Tac_Triangle_Config.AttackMaxPosition.Y)
            {
                crosshairPosition = Tac_Triangle_Config.AttackMaxPosition;
            }
            else
            {
                if (crosshairPosition.Y >= Tac_Triangle_Config.AttackMaxPosition.Y)
                {
                    crosshairPosition.Y = Tac_Triangle_Config.AttackMaxPosition.Y;
                    return;
                }
                else if (crosshairPosition.X < Tac_Triangle_Config.ImpulseMaxPosition.X)
                {
                    deltaY = Tac_Triangle_Config.ImpulseMaxPosition.Y - Tac_Triangle_Config.ShieldMaxPosition.Y;
                    deltaX = Tac_Triangle_Config.ImpulseMaxPosition.X - Tac_Triangle_Config.ShieldMaxPosition.X;
                    slope = deltaY / deltaX;
                    // Solves the edge for X at the crosshair's Y. For example, with shield (0,100)
                    // and impulse (50,0) the slope is -2, so Y 60 gives X 20.
                    crosshairPosition.X = (crosshairPosition.Y - Tac_Triangle_Config.ShieldMaxPosition.Y) / slope + Tac_Triangle_Config.ShieldMaxPosition.X;
                }
                else
                {
                    deltaY = Tac_Triangle_Config.ImpulseMaxPosition.Y - Tac_Triangle_Config.AttackMaxPosition.Y;
                    deltaX = Tac_Triangle_Config.ImpulseMaxPosition.X - Tac_Triangle_Config.AttackMaxPosition.X;
                    slope = deltaY / deltaX;
                    // Same line solve as above, but along the edge from the attack corner to the
                    // impulse corner.
                    crosshairPosition.X = (crosshairPosition.Y - Tac_Triangle_Config.AttackMaxPosition.Y) / slope + Tac_Triangle_Config.AttackMaxPosition.X;
                }
            }
        }
        /// <summary>
        /// The share is 1 minus the distance to the stat's corner over TacMaxDistance. That gives 1
        /// at the corner, 0 at that distance and a negative value beyond. For example, distance 150
        /// with a maximum of 600 gives 0.75.
        /// </summary>
        private float CalculateTacTrianglePercentage(Vector2 cursorPosition, Vector2 maxPositionForStat)
        {
            // The stored cursor position is already the crosshair's centre; Draw subtracts the
            // offset to place its corner.
            Vector2 centerCrosshairPosition = cursorPosition;

            float distanceFromMax = (centerCrosshairPosition - maxPositionForStat).Length();

            float percentOfBest = distanceFromMax / Tac_Triangle_Config.TacMaxDistance;

            //Return the percentage portion of the stat starting with a percentage of 0
            return 1 - percentOfBest;
        }
        /// <summary>
        /// Treats statLocation as the text's right edge and subtracts the measured width, so
        /// numbers of any length line up on the right.
        /// </summary>
        private void DrawStat(SpriteBatch spriteBatch, string statValue, Vector2 statLocation, Color statColor)
        {
            statLocation.X = statLocation.X - m_TacStatFont.MeasureString(statValue).X;//We need to go right to left

            spriteBatch.DrawString(m_TacStatFont, statValue, statLocation, statColor);

           
        }
        /// <summary>
        /// Draws nothing unless enabled. PlayerIndex picks each profile's slot in every coordinate
        /// array, so those arrays need an entry for every tracked index. Impulse and missile
        /// colours compare against the Enable snapshot; shield and rate-of-fire colours follow the
        /// last step's share change.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            
            if (m_bEnabled)
            {
                spriteBatch.Draw(m_TacTriangleTexture, new Vector2(0, 0), Color.White);
                foreach (PlayerTacProfile profile in m_Profiles)
                {
                    // PlayerIndex One through Four cast to array slots 0 through 3.
                    int playerIndex = (int)profile.PlayerIndex;

                    //Display the new Impulse
                    float impulseDifference = profile.Attributes.Impulse - profile.OriginalAttributes.Impulse;
                    // The "00.0" format pads to two integer digits, e.g. 7.2 shows as 07.2.
                    DrawStat(spriteBatch, profile.Attributes.Impulse.ToString("00.0"), Tac_Triangle_Config.SpeedCoordinates[playerIndex], GetStatStatusColor(impulseDifference));
                    //Display the new ShieldHP
                    int newShieldAmount = (int)(Tac_Triangle_Config.ShieldPerMW * profile.ShieldPercent * profile.GetTotalMW());
                    // The colour follows the sign of the shield percent's change, as the ROF
                    // colour follows the attack percent's.
                    DrawStat(spriteBatch, newShieldAmount.ToString(), Tac_Triangle_Config.ShieldHPCoordinates[playerIndex], GetStatStatusColor(profile.ShieldPercentDifference));
                    //Display the new number of Missles
                    int missileDifference = (int)profile.Attributes.MissileCapacity - (int)profile.OriginalAttributes.MissileCapacity;
                    // Missile counts are truncated before being compared, so 4.9 against 4.1
                    // counts as no change.
                    DrawStat(spriteBatch, ((int)profile.Attributes.MissileCapacity).ToString(), Tac_Triangle_Config.MissilesCoordinates[playerIndex], GetStatStatusColor(missileDifference));
                    //Display the new ROF and Turret Count Combined as seperate string
                    float RPS = 1 / profile.Attributes.RateOfFire;
                    // Shows shots per second and turret count as one string, e.g. RateOfFire 0.333
                    // with 3 turrets draws 3.0:3.
                    DrawStat(spriteBatch, RPS.ToString("0.0") + ":" + profile.Attributes.Turrets.ToString("0"), Tac_Triangle_Config.ROFCoordinates[playerIndex], GetStatStatusColor(profile.AttackPercentDifference));
                    //Display the player's MW Stats
                    DrawStat(spriteBatch, ((int)profile.Reactor).ToString(), Tac_Triangle_Config.ReactorCoordinates[playerIndex], GetStatStatusColor(0));
                    //Display the player's total MW after calculations
                    DrawStat(spriteBatch, ((int)profile.GetTotalMW()).ToString(), Tac_Triangle_Config.TotalMWCoordinates[playerIndex], GetStatStatusColor(0));
                    //Display the player's Momentum Stats
                    DrawStat(spriteBatch, ((int)profile.Momentum).ToString(), Tac_Triangle_Config.MomentumCoordinates[playerIndex], Tac_Triangle_Config.MomentumStatColor);
                    //Draw the player's gamer tags
                    spriteBatch.DrawString(m_GamerTagFont, profile.GamerTag, Tac_Triangle_Config.GamerTagCoordinates[playerIndex], profile.Color);
                    //Draw the player's crosshair in the triangle
                    spriteBatch.Draw(m_TacTriangleCursor, profile.CrosshairPosition - m_vTacCrosshairOffset, profile.Color);
                }
            }
        }
        /// <summary>
        /// Chooses a colour by the sign of a difference alone. The literal 0 passed in Draw binds
        /// to this int overload and always gives the no-change colour.
        /// </summary>
        public Color GetStatStatusColor(int difference)
        {
            if (difference < 0)
            {
                return Tac_Triangle_Config.DecreasedStatColor;
            }
            else if (difference > 0)
            {
                return Tac_Triangle_Config.IncreasedStatColor;
            }
            return Tac_Triangle_Config.NoChangeStatColor;
        }
        /// <summary>
        /// Float twin of the overload above, so even a tiny change such as 0.0001 shows as
        /// increased.
        /// </summary>
        public Color GetStatStatusColor(float difference)
        {
            if (difference < 0)
            {
                return Tac_Triangle_Config.DecreasedStatColor;
            }
            else if (difference > 0)
            {
                return Tac_Triangle_Config.IncreasedStatColor;
            }
            return Tac_Triangle_Config.NoChangeStatColor;
        }
        /// <summary>
        /// Returns true, edges included, only when all three cross products are non-negative: point
        /// minus corner against each edge, taken impulse to attack, attack to shield and shield to
        /// impulse. A single negative result rejects the point.
        /// </summary>
        bool IsPointInsideTacTriangle(Vector2 point)
        {
            // Need to check to see if the point is lying on the side of the line
            // If it is on one side then it is inside a line segment

            // Compute Cross products 
            if (MathUtilities.Cross2D((point - Tac_Triangle_Config.ImpulseMaxPosition), Tac_Triangle_Config.AttackMaxPosition - Tac_Triangle_Config.ImpulseMaxPosition) < 0)
                return false;
            if (MathUtilities.Cross2D((point - Tac_Triangle_Config.AttackMaxPosition), Tac_Triangle_Config.ShieldMaxPosition - Tac_Triangle_Config.AttackMaxPosition) < 0)
                return false;
            if (MathUtilities.Cross2D((point - Tac_Triangle_Config.ShieldMaxPosition), Tac_Triangle_Config.ImpulseMaxPosition - Tac_Triangle_Config.ShieldMaxPosition) < 0)
                return false;
            
            return true;
        }

    }
}
