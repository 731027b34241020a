/*
 * Keeps the list of local players and draws everything tied to them: ships, missile lock rings,
 * active skills and the HUD. LoadContent must run first, because it loads the textures, font and
 * two shader effects and sizes the shared rectangles and origins that the draw methods reuse.
 * Update stores the game time for the hull shader and, only when the view direction changes,
 * recomputes each player's missile circle offsets around the ship centre. Draw and DrawHud end the
 * caller's sprite batch, draw with their own shader-bound batches, and finish by beginning a
 * default batch; DrawSkills draws into whatever batch is open. The HUD positions are shared fields
 * that DetermineHudPositions overwrites for each player just before that player's elements are
 * drawn.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace PaperCraft
{
    class Players
    {
        #region boilerplate
        /// <summary>
        /// Exposes the same list object as the public m_Players field, so both names see the same
        /// additions and removals.
        /// </summary>
        public List<Player> PlayerList
        {
            get { return m_Players; }
            set { m_Players = value; }
        }

        private ContentManager m_Content = null;
        /// <summary>
        /// Ordered by join order; AddPlayer keeps at most one entry per PlayerIndex, and every draw
        /// pass walks this list.
        /// </summary>
        public List<Player> m_Players = new List<Player>();
        /// <summary>
        /// Grows alongside m_Players in AddPlayer, one Animation per added player.
        /// </summary>
        private List<Animation> m_PlayerAnimations = new List<Animation>();

        private SpriteFont m_fMissile;
        private Color frontColor;
        private Color backColor;
        private Texture2D m_tPlayer1;
        private Texture2D m_tHitBox;
        private Texture2D shieldFull;
        private Texture2D momentumFull;
        private Texture2D momentumBlocks;
        private Texture2D missilesEmpty;
        private Texture2D missilesFull;
        private Texture2D m_tMissileCrosshair;
        private Texture2D m_tMissileLock; // circle target 
        private Texture2D m_tBeamCannon; // beam target

        #region decimator
        private Texture2D m_tBigBomb;
        private Texture2D m_tPlayerAnimation;

        private Rectangle m_rPlayer;
        private Rectangle m_rLocation;
        private Rectangle m_rCursor;
        private Rectangle m_rCursorLoc;

        private Rectangle m_rCannon;
        private Rectangle m_rCannonLoc;

        private Rectangle m_rBomb;
        private Rectangle m_rBombLoc;

        /// <summary>
        /// Half the idle ship texture's size, set in LoadContent. It serves both as the rotation
        /// origin for the ship sprite and as the offset that turns a player's Position into the
        /// ship's centre.
        /// </summary>
        private Vector2 m_vRotation = new Vector2(0, 0);
        private Vector2 m_vMissile = new Vector2(0, 0);
        private Vector2 m_vMissileText = new Vector2(0, 0);
        private Vector2 m_vMissileCrosshair = new Vector2(0, 0);
        private Vector2 m_vMissileLock = new Vector2(0, 0);
        private Vector2 m_vBeamCannon = new Vector2(0, 0);
        private Vector2 m_vBombOffset = new Vector2(0, 0);
        #endregion

        private Vector2 m_vScore = new Vector2(0, 0);
        private Vector2 m_vName = new Vector2(0, 0);

        private Texture2D m_tMissileIcon;
        private Texture2D m_tBombIcon;
        private Texture2D m_tCrazy88Icon;
        private Texture2D m_tBeamIcon;

        private Texture2D m_tMiniTac;
        private Texture2D m_tMiniTacCrossHair;

        private Vector2 m_vCrazy88Icon = new Vector2(0, 0);
        private Vector2 m_vBeamIcon = new Vector2(0, 0);
        private Vector2 m_vBombIcon = new Vector2(0, 0);

        #region hudtex
        private Texture healthMask;
        private Texture momentumMask;
        private Texture mask;
        private Texture mask64;
        private Effect rotMaskEffect;
        private EffectParameter percentParameter;
        private EffectParameter backParameter;
        private EffectParameter frontParameter;
        private EffectParameter TextureMask;
        #endregion
        
        #region hulleffect
        private Effect hullEffect;
        private EffectParameter hullPercentParameter;
        private EffectParameter playerColorParameter;
        private EffectParameter timeParameter;
        #endregion
        #endregion

        #region tac
        TacTriangle m_TacTriangle;
        Vector2 m_vTacTriangle;
        Vector2 m_vTacTriangleCursor;
        Vector2 m_vTacTriangleCursorDimensions;
        #endregion

        private float m_nHealthPercentage = 0;
        private float m_nDir = -2.0f; // belongs to vgm and contains last known direction but if the direction
            // is the same then do not update rotation in state for optimization
        float myTime=0;

        /// <summary>
        /// Keeps the given tactic triangle; DrawHud reads its Profiles to place each player's mini
        /// crosshair.
        /// </summary>
        public Players(ref TacTriangle tacTriangle)
        {
            m_TacTriangle = tacTriangle;
        }

        /// <summary>
        /// Empties the player list and points at a new tactic triangle. Loaded content and HUD
        /// positions stay as they are, so LoadContent need not run again.
        /// </summary>
        public void Reset(ref TacTriangle tacTriangle)
        {
            // delete all the players
            PlayerList.Clear();

            // set to new tactic triangle
            m_TacTriangle = tacTriangle;
        }

        /// <summary>
        /// Only the first ContentManager passed in is kept; later calls reload every asset through
        /// that first one and ignore the argument.
        /// </summary>
        public void LoadContent(ref ContentManager content)
        {
            if (m_Content == null)
            {
                m_Content = content;
            }

            m_fMissile = m_Content.Load<SpriteFont>("Fonts/MissileNumber");
            m_tMiniTac = m_Content.Load<Texture2D>("Overlays/MiniTac");
            m_tMiniTacCrossHair = m_Content.Load<Texture2D>("Overlays/MiniTacCross");
            m_tPlayerAnimation = m_Content.Load<Texture2D>("Sprites/Player/ship");
            m_tPlayer1 = m_Content.Load<Texture2D>(Player_Config.Idle2D);
            m_tMissileCrosshair = m_Content.Load<Texture2D>("Overlays/MissileCrosshair");
            m_tMissileLock = m_Content.Load<Texture2D>("Overlays/MissileLock");
            m_tBeamCannon = m_Content.Load<Texture2D>(Skill_Config.CannonTexture);

            m_tBigBomb = m_Content.Load<Texture2D>(Skill_Config.BombTexture);

            m_tMissileIcon = m_Content.Load<Texture2D>(Hud_Config.MissileIcon);
            m_tBeamIcon = m_Content.Load<Texture2D>(Hud_Config.BeamIcon);
            m_tBombIcon = m_Content.Load<Texture2D>(Hud_Config.BombIcon);
            m_tCrazy88Icon = m_Content.Load<Texture2D>(Hud_Config.Crazy88Icon);
            shieldFull = m_Content.Load<Texture2D>(Hud_Config.Player_Shield);
            momentumFull = m_Content.Load<Texture2D>(Hud_Config.Player_Momentum);
            momentumBlocks = m_Content.Load<Texture2D>("Overlays/momentumBlocks");
            missilesEmpty = m_Content.Load<Texture2D>("Overlays/emptyMissiles");
            missilesFull = m_Content.Load<Texture2D>("Overlays/fullMissiles");

            // initialize rectangles for animation
            m_rPlayer = new Rectangle(0, 0, m_tPlayer1.Width, m_tPlayer1.Height);
            // Destination rectangle for the ship, sized from the idle texture. Its X and Y are
            // rewritten per player in Draw and DrawHud.
            m_rLocation = new Rectangle(0, 0, m_tPlayer1.Width, m_tPlayer1.Height);
            m_rCursor = new Rectangle(0, 0, m_tMissileCrosshair.Width, m_tMissileCrosshair.Height);
            m_rCursorLoc = new Rectangle(0, 0, m_tMissileCrosshair.Width, m_tMissileCrosshair.Height);

            m_rCannon = new Rectangle(0, 0, m_tBeamCannon.Width, m_tBeamCannon.Height);
            // The beam's destination is half the texture's height, so the drawn beam is flattened
            // vertically. Its width is rewritten in DrawSkills on every use.
            m_rCannonLoc = new Rectangle(0, 0, m_tBeamCannon.Width, m_tBeamCannon.Height/2);

            m_rBomb = new Rectangle(0, 0, m_tBigBomb.Width, m_tBigBomb.Height);
            m_rBombLoc = new Rectangle(0, 0, m_tBigBomb.Width, m_tBigBomb.Height); 

            // Centre of the lock ring, so the ring is centred on the target it marks.
            m_vMissileLock = new Vector2(m_tMissileLock.Width / 2, m_tMissileLock.Height/2);
            m_vRotation = new Vector2(m_tPlayer1.Width / 2, m_tPlayer1.Height / 2);
            // The crosshair pivots at its horizontal centre and one third of its height from the
            // top, not at its middle.
            m_vMissileCrosshair = new Vector2(m_tMissileCrosshair.Width / 2, m_tMissileCrosshair.Height / 3);
            // Pivot at the left edge, vertically centred, so the beam starts at the ship's centre
            // and extends along its angle.
            m_vBeamCannon = new Vector2(0, m_tBeamCannon.Height / 2);
            m_vBombOffset = new Vector2(m_tBigBomb.Width / 2, m_tBigBomb.Height / 2);

            m_vTacTriangle = Vector2.Zero;
            m_vTacTriangleCursor = Vector2.Zero;
            // Half the mini crosshair's size, subtracted in DrawHud so the crosshair is centred on
            // its profile position.
            m_vTacTriangleCursorDimensions = new Vector2(m_tMiniTacCrossHair.Width / 2, m_tMiniTacCrossHair.Height / 2);

            healthMask = m_Content.Load<Texture>("Overlays/coneMask128");
            momentumMask = m_Content.Load<Texture>("Overlays/momentumMask128");
            mask64 = m_Content.Load<Texture>("Overlays/coneMask64");
            // Shader used by DrawHud to reveal a texture through a mask by a percentage, with
            // separate front and back colours. The parameter handles are cached here so they can
            // be set before each draw.
            rotMaskEffect = m_Content.Load<Effect>("RotMask");
            TextureMask = rotMaskEffect.Parameters["TextureMask"];
            percentParameter = rotMaskEffect.Parameters["percent"];
            backParameter = rotMaskEffect.Parameters["backColor"];
            frontParameter = rotMaskEffect.Parameters["frontColor"];
            TextureMask.SetValue(mask);

            // Hull shader bound to the ship batch in Draw. It takes a fill percentage, the ship
            // colour and the elapsed time.
            hullEffect = m_Content.Load<Effect>("Effects/Hull");
            hullPercentParameter = hullEffect.Parameters["percent"];
            playerColorParameter = hullEffect.Parameters["playerColor"];
            timeParameter = hullEffect.Parameters["time"];
            myTime = 0.0f;
        }

        /// <summary>
        /// The game time is stored before the direction check, so the hull shader's time keeps
        /// advancing even on frames where the missile offsets are skipped.
        /// </summary>
        public void Update(GameTime gameTime, float dir)
        {
            // check if there has been no change in direction and thus return immediately to save unnecessary calculation
            myTime = (float)gameTime.TotalGameTime.TotalSeconds;
            // m_nDir starts at -2, so the first call with any other direction does the recompute.
            // After that, an unchanged direction returns straight away.
            if (m_nDir == dir)
                return;
            else
                m_nDir = dir;

            Vector2 playerC;
            Vector2 missileO;
            foreach (Player player in m_Players)
            {
                // Centre of the ship: its Position plus half the idle texture size.
                playerC = player.Position + m_vRotation;
                foreach (Circle missileC in player.SecondaryCD)
                {
                    // Builds the missile's base point from Origin plus OldOffset rather than the
                    // current Offset. The new Offset is therefore derived from that stored base
                    // and not from the previous result.
                    missileO = missileC.Origin + missileC.OldOffset;
                    missileC.Offset = staticMembers.NewOffSet(playerC, missileO, dir);                    
                }
            }          
        }

        /// <summary>
        /// Converts the view direction into the reference angle that Draw subtracts from the
        /// movement angle. For dir in [0, π] it subtracts π/2, so π/2 gives 0 and π gives π/2. Any
        /// other dir becomes dir − 5π/2, so 3π/2 gives −π.
        /// </summary>
        private float NewDir(float dir)
        {
            if(dir >= 0 && dir <= MathHelper.Pi)
            {
                dir -= MathHelper.PiOver2;
            }
            else
            {
                // Equivalent to dir − 5π/2. For example, dir = 4 rad gives about −3.85 rad.
                dir = (-MathHelper.Pi) + (dir - MathHelper.ToRadians(270));
            }
            return dir;
        }

        /// <summary>
        /// Expects a sprite batch to be open on entry, because it ends it first. On exit it leaves
        /// a default batch open for the caller.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float dir)
        {
            #region standard player drawing
            spriteBatch.End();
            // Binds the hull shader to this batch. The shader parameters are set from each
            // player's state before that player's ship is drawn.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, null, null, null, hullEffect);

            #region dir comp
            float computed;
            float movementAngle;
            int index;
            int complimentaryindex;
            Rectangle source;

            #endregion
            #region per player
            foreach (Player player in m_Players)
            {
                // Adding the half-size offset places the ship's centre here, which matches the
                // rotation origin passed to Draw below.
                m_rLocation.X = (int)(player.Position.X + m_vRotation.X);
                m_rLocation.Y = (int)(player.Position.Y + m_vRotation.Y);

                // While any shield remains, the hull percentage is 1. Otherwise it is the player's
                // health percentage.
                if (player.ShieldPercentage > 0)
                {
                    hullPercentParameter.SetValue(1);
                    playerColorParameter.SetValue(player.ShipColor.ToVector4());
                }
                else
                {
                    hullPercentParameter.SetValue(player.HealthPercentage);
                    playerColorParameter.SetValue(player.ShipColor.ToVector4());
                }
                    timeParameter.SetValue(myTime);
                    // Angle of the player's movement. With screen Y pointing down, moving right
                    // gives 0 and moving down gives π/2.
                    movementAngle = (float)Math.Atan2(player.MovementY, player.MovementX);
                    // Movement angle relative to the view direction. For example, with dir = π/2,
                    // NewDir gives 0 and computed equals the movement angle.
                    computed = movementAngle - NewDir(dir);

                    // Splits the relative angle into 18-degree (π/10) buckets, with the cast
                    // truncating toward zero. For example, 0.7 rad / 0.314 gives 2.23, so index 2.
                    index = (int)(computed / (Math.PI / 10));
                    complimentaryindex = 5;
                    // Wraps large negative buckets into the upper range. For example, −7 becomes
                    // 13, which the switch maps to frame 2.
                    if (index < -5)
                    {
                        index = 20 + index;
                    }
                    // Maps the bucket to a sprite frame. Buckets −5 to 5 map to frames 0 to 10,
                    // and 6 to 15 fold back down from 9 to 0. For example, movement straight right
                    // gives frame 5 and straight down gives frame 10. Any bucket outside −5 to 15
                    // uses frame 5.
                    switch (index)
                    {
                        case -5:
                            complimentaryindex = 0;
                            break;
                        case -4:
                            complimentaryindex = 1;
                            break;
                        case -3:
                            complimentaryindex = 2;
                            break;
                        case -2:
                            complimentaryindex = 3;
                            break;
                        case -1:
                            complimentaryindex = 4;
                            break;
                        case 0:
                            complimentaryindex = 5;
                            break;
                        case 1:
                            complimentaryindex = 6;
                            break;
                        case 2:
                            complimentaryindex = 7;
                            break;
                        case 3:
                            complimentaryindex = 8;
                            break;
                        case 4:
                            complimentaryindex = 9;
                            break;
                        case 5:
                            complimentaryindex = 10;
                            break;
                        case 6:
                            complimentaryindex = 9;
                            break;
                        case 7:
                            complimentaryindex = 8;
                            break;
                        case 8:
                            complimentaryindex = 7;
                            break;
                        case 9:
                            complimentaryindex = 6;
                            break;
                        case 10:
                            complimentaryindex = 5;
                            break;
                        case 11:
                            complimentaryindex = 4;
                            break;
                        case 12:
                            complimentaryindex =3;
                            break;
                        case 13:
                            complimentaryindex = 2;
                            break;
                        case 14:
                            complimentaryindex = 1;
                            break;
                        case 15:
                            complimentaryindex = 0;
                            break;
                        default:
                            complimentaryindex = 5;
                            break;
                    }
                    // A player who is not moving always shows the middle frame, whatever the
                    // bucket math gave.
                    if (player.MovementX == 0 && player.MovementY == 0)
                    {
                        complimentaryindex = 5;
                    }
                    // The animation texture is a horizontal strip of square frames, each as wide
                    // as the texture is tall. For example, frame 10 of a 64-pixel-high strip
                    // starts at x = 640.
                    source = new Rectangle(complimentaryindex * m_tPlayerAnimation.Height, 0, m_tPlayerAnimation.Height, m_tPlayerAnimation.Height);

                    // The frame is stretched into the idle texture's size, rotated by the view
                    // direction around the ship's centre and tinted with the ship colour.
                    spriteBatch.Draw(m_tPlayerAnimation, m_rLocation, (Rectangle?)source, player.ShipColor, dir
                                     , m_vRotation, SpriteEffects.None, 0);

                    #region missileindicator
                    // Lock rings use a full hull percentage rather than the player's health.
                    hullPercentParameter.SetValue(1);

                    Rectangle destRect = new Rectangle();
                    int ratioWidth;
                    int ratioHeight;
                    foreach (Missile m in player.MissileQueue)
                    {
                        // A ring shrinks as sizeModifier grows. For example, 0.25 on a 64-pixel
                        // ring gives 48 pixels, and a modifier of 1 gives zero size.
                        ratioWidth = (int)(m_tMissileLock.Width*(1 - m.sizeModifier));
                        ratioHeight = (int)(m_tMissileLock.Height*(1 - m.sizeModifier));

                        // The ring is placed on the centre of the targeted enemy's primary
                        // collision circle, not on the missile.
                        destRect.X = (int)m.EnemyTarget.PrimaryCD.Center.X;
                        destRect.Y = (int)m.EnemyTarget.PrimaryCD.Center.Y;
                        destRect.Width = ratioWidth;
                        destRect.Height = ratioHeight;
                      
                        // Rotated by the missile's own rotation around the ring's centre and
                        // tinted with the missile's colour.
                        spriteBatch.Draw(m_tMissileLock, destRect, null, m.MissileColor, m.Rotation, m_vMissileLock, SpriteEffects.None, 0);

                    }
                    #endregion
            }
            #endregion

            // Restarts a plain batch so that later drawing by the caller is not affected by the
            // hull shader.
            spriteBatch.End();
            spriteBatch.Begin();
            #endregion
        }
        /// <summary>
        /// Draws into the caller's open batch and does not end or begin one. It reuses the shared
        /// bomb and beam rectangles, rewriting them for each player.
        /// </summary>
        public void DrawSkills(SpriteBatch spriteBatch)
        {
            #region Local Variables Scope
            // variables to determine which skill within it's state
            // to draw based upon and the size of that skill
            float radius;
            float angle;
            Vector2 dir;
            int modifier;
            #endregion

            // search through the players for fired skills
            foreach (Player player in m_Players)
            {
                #region Decimator
                if (player.FireBomb == true)
                {
                    // The bomb grows linearly with curRadius toward its full radius. For example,
                    // halfway to TimeToMaxRadius with a base of 100, a bonus of 20 per level and
                    // MOAB 2 gives 0.5 × 140 = 70.
                    radius = player.curRadius / Skill_Config.TimeToMaxRadius * (Skill_Config.BombRadius + Skill_Config.BombBonusRadiusPerLevel * player.MOAB);

                    m_rBombLoc.X = (int)player.PrimaryCD.Center.X;
                    m_rBombLoc.Y = (int)player.PrimaryCD.Center.Y;
                    // Width and height are the diameter. Because the origin is the texture centre,
                    // the bomb stays centred on the player while it grows and spins by bombAngle.
                    m_rBombLoc.Width = m_rBombLoc.Height = (int)(radius * 2);
                    spriteBatch.Draw(m_tBigBomb, m_rBombLoc, (Rectangle?)m_rBomb, Color.White, player.bombAngle, m_vBombOffset, SpriteEffects.None, 0);
                }
                #endregion

                #region BeamCannon
                // The beam is a partly revealed leading segment followed by three full-length
                // segments, laid end to end along the firing direction.
                if (player.FireCannon == true)
                {
                    m_rCannonLoc.X = (int)player.PrimaryCD.Center.X;
                    m_rCannonLoc.Y = (int)player.PrimaryCD.Center.Y;
                    m_vBeamCannon.X = 0;
                    // The rotation comes from the raw firing direction. The normalised copy below
                    // is used only to step along the beam.
                    angle = (float)Math.Atan2(player.FiringDirection.Y, player.FiringDirection.X);
                    dir = player.FiringDirection;
                    dir.Normalize();

                    // BeamCannonPosition is how many pixels of the leading segment are shown.
                    modifier = (int)(player.BeamCannonPosition);
                    m_rCannon.Width = modifier;
                    // Takes the rightmost `modifier` pixels of the texture. For example, with a
                    // 256-wide texture and a position of 100, the source covers x 156 to 256 and
                    // is drawn 100 pixels long.
                    m_rCannon.X = m_tBeamCannon.Width - modifier;
                    m_rCannonLoc.Width = m_rCannon.Width;

                    // draw extending beam.
                    spriteBatch.Draw(m_tBeamCannon, m_rCannonLoc, (Rectangle?)m_rCannon, player.ShipColor, angle, m_vBeamCannon, SpriteEffects.None, 0);

                    // Moves the start point to the end of the partial segment so the first full
                    // segment joins it.
                    m_rCannonLoc.X += (int)(dir.X * m_rCannon.Width);
                    m_rCannonLoc.Y += (int)(dir.Y * m_rCannon.Width);

                    // draw 3 segments of full beam for remainder of duration
                    m_rCannon.X = 0;
                    // Switches to the whole texture for the full segments that follow.
                    m_rCannon.Width = m_rCannonLoc.Width = m_tBeamCannon.Width;

                    // With a 256-wide texture and a partial segment of 100, the three segments
                    // start 100, 356 and 612 pixels from the ship's centre.
                    for (int i = 0; i < 3; i++)
                    {
                        spriteBatch.Draw(m_tBeamCannon, m_rCannonLoc, (Rectangle?)m_rCannon, player.ShipColor, angle, m_vBeamCannon, SpriteEffects.None, 0);

                        m_rCannonLoc.X += (int)(dir.X * m_tBeamCannon.Width);
                        m_rCannonLoc.Y += (int)(dir.Y * m_tBeamCannon.Width);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Draws the HUD in four passes. Shield cones, momentum and missile rings, and skill icons
        /// all go through the mask shader with different masks; names, scores and crosshairs then
        /// go through a plain batch. It ends the caller's batch on entry and leaves a plain one
        /// open.
        /// </summary>
        public void DrawHud(SpriteBatch spriteBatch, float dir)
        {
            spriteBatch.End();
            // Binds the mask shader to this batch. Each pass below sets the mask and percentage
            // parameters before its draws.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, rotMaskEffect);
            // The mask field is swapped between the cone and momentum masks for successive passes.
            mask = healthMask;
            TextureMask.SetValue(mask);
            Vector2 posAdjust;
            foreach (Player player in m_Players)
            {
                // Players with no maximum shield get no shield cone.
                if (player.MaxShield != 0)
                {
                    DetermineHudPositions(player.Index);
                    posAdjust = (player.Position + Hud_Config.Shield_Fudge);
                    m_nHealthPercentage = (player.HealthPercentage * 100);
                    // The shield's remaining fraction drives how much of the shield texture the
                    // cone mask reveals.
                    percentParameter.SetValue(player.ShieldPercentage);
                    backParameter.SetValue(Hud_Config.shieldBack.ToVector4());
                    frontParameter.SetValue(Hud_Config.shieldFront.ToVector4());
                    spriteBatch.Draw(shieldFull, posAdjust, Color.White);
                }

          
            }

            mask = momentumMask;
            TextureMask.SetValue(mask);

            Vector2 posAdjust2;
            float mom;
            foreach (Player player in m_Players)
            {
                DetermineHudPositions(player.Index);
                posAdjust2 = (player.Position + Hud_Config.Momentum_Fudge);
                // Momentum is counted in whole blocks of 15 − 2 × TacLevel, and each block adds
                // 1/32 to the percentage. For example, 90 momentum at TacLevel 0 gives 6 blocks,
                // so 0.1875. At TacLevel 2 it gives floor(90/11) = 8, so 0.25.
                mom = (float)(Math.Floor((float)player.Momentum / (15 - (player.TacLevel * 2))) * .5 / 16);

                frontColor = GetColor((int)Math.Ceiling(mom));
                backColor = GetColor((int)Math.Floor(mom));
                
                percentParameter.SetValue(mom);
                backParameter.SetValue(Color.Transparent.ToVector4());
                frontParameter.SetValue(Color.White.ToVector4());

                spriteBatch.Draw(momentumBlocks, posAdjust2, Color.White);

                // Each missile slot adds 0.025 above a base of 0.48. For example, a capacity of 4
                // gives 0.58.
                mom = 0.48f + (player.MissileCapacity * 0.025f);

                percentParameter.SetValue(mom);
                spriteBatch.Draw(missilesEmpty, posAdjust2, Color.White);

                // Full missiles are drawn over the empty outline at the same spot, so only the
                // available count shows as filled.
                mom = 0.48f + (player.AvailableMissiles * 0.025f);

                percentParameter.SetValue(mom);
                spriteBatch.Draw(missilesFull, posAdjust2, Color.White);
            }

            // Switches to the smaller cone mask for the skill icons.
            TextureMask.SetValue(mask64);
            foreach(Player player in m_Players)
            {
                DetermineHudPositions(player.Index);
                // Each skill icon appears only when the player has at least one level of that
                // skill.
                if (player.MOAB > 0)
                {
                    // The cost is cut by TacLevel times the tactic reduction. Momentum must exceed
                    // it strictly, so momentum equal to the cost shows the icon as unavailable.
                    if (player.Momentum > (Skill_Config.BombCost - player.TacLevel * Skill_Config.TacComputerReduces))
                    {
                        frontParameter.SetValue(Color.White.ToVector4());
                        backParameter.SetValue(Color.Gray.ToVector4());
                        // With enough momentum, the icon is white over gray, revealed in
                        // proportion to the current cooldown over the full cooldown.
                        percentParameter.SetValue(player.BombCooldown / Skill_Config.BombCooldown);
                    }
                    else
                    {
                        // Without enough momentum, the whole icon is shown in gray. Only the front
                        // colour is set here, so the back colour stays at whatever was set last.
                        frontParameter.SetValue(Color.Gray.ToVector4());
                        percentParameter.SetValue(1);
                    }

                    spriteBatch.Draw(m_tBombIcon, m_vBombIcon, Color.White);
                }
                // Same availability rule as the bomb, using the beam cannon's cost and cooldown.
                if (player.BeamCannon > 0)
                {
                    if (player.Momentum > (Skill_Config.BeamCannonCost - player.TacLevel * Skill_Config.TacComputerReduces))
                    {
                        frontParameter.SetValue(Color.White.ToVector4());
                        backParameter.SetValue(Color.Gray.ToVector4());
                        percentParameter.SetValue(player.beamCannonCoolDown / Skill_Config.BeamCannonCooldown);
                    }
                    else
                    {
                        frontParameter.SetValue(Color.Gray.ToVector4());
                        percentParameter.SetValue(1);
                    }

                    spriteBatch.Draw(m_tBeamIcon, m_vBeamIcon, Color.White);
                }
                // Same availability rule again, using the Crazy88 cost and cooldown.
                if (player.Crazy88 > 0)
                {
                    if (player.Momentum > (Skill_Config.Crazy88Cost - player.TacLevel * Skill_Config.TacComputerReduces))
                    {
                        frontParameter.SetValue(Color.White.ToVector4());
                        backParameter.SetValue(Color.Gray.ToVector4());
                        percentParameter.SetValue(player.crazy88CoolDown / Skill_Config.Crazy88Cooldown);
                    }
                    else
                    {
                        frontParameter.SetValue(Color.Gray.ToVector4());
                        percentParameter.SetValue(1);
                    }
                    spriteBatch.Draw(m_tCrazy88Icon, m_vCrazy88Icon, Color.White);
                }
            }

            // The remaining elements need no mask, so a plain batch is used.
            spriteBatch.End();
            spriteBatch.Begin();

            float rotation;
            Vector2 firingDirection;
            foreach (Player player in m_Players)
            {
                #region tactic triangle drawing
                // draw hud triangle before the player's other hud elements
                if (player.UseTac == true)
                {
                    // Centres the mini tactic triangle on the player's primary collision circle.
                    m_vTacTriangle.X = player.PrimaryCD.Center.X - m_tMiniTac.Width/2;
                    m_vTacTriangle.Y = player.PrimaryCD.Center.Y - m_tMiniTac.Height/2;
                    spriteBatch.Draw(m_tMiniTac, m_vTacTriangle, Color.White);

                    foreach (PlayerTacProfile tacProfile in m_TacTriangle.Profiles)
                    {
                        // Only the profile that belongs to this player positions its crosshair.
                        if (tacProfile.PlayerIndex == player.Index)
                        {
                            // The profile's crosshair position is relative to the triangle's
                            // top-left corner. Subtracting half the crosshair size centres the
                            // crosshair on that point.
                            m_vTacTriangleCursor = m_vTacTriangle + tacProfile.MiniCrosshairPosition - m_vTacTriangleCursorDimensions;
                            spriteBatch.Draw(m_tMiniTacCrossHair, m_vTacTriangleCursor, Color.White);
                        }
                    }
                }
                #endregion
                #region missileCrossHair
                // Recomputes the ship centre the same way Draw does, so the crosshair orbits the
                // ship.
                m_rLocation.X = (int)(player.Position.X + m_vRotation.X);
                m_rLocation.Y = (int)(player.Position.Y + m_vRotation.Y);
                DetermineHudPositions(player.Index);

                firingDirection = player.FiringDirection;
                // Normalised so the crosshair sits at a fixed distance whatever the stick
                // deflection.
                firingDirection.Normalize();

                if (player.FiringMissile)
                {
                    // The added quarter turn makes the crosshair's top face along the firing
                    // direction.
                    rotation = (float)Math.Atan2(firingDirection.Y, firingDirection.X) + MathHelper.PiOver2;
                    // The crosshair sits 100 pixels from the ship's centre along the firing
                    // direction.
                    m_rCursorLoc.X = (int)(m_rLocation.X + firingDirection.X * 100);
                    m_rCursorLoc.Y = (int)(m_rLocation.Y + firingDirection.Y * 100);

                    spriteBatch.Draw(m_tMissileCrosshair, m_rCursorLoc, (Rectangle?)m_rCursor, player.ShipColor, rotation, m_vMissileCrosshair, SpriteEffects.None, 0);
                }
                // The black copy, offset by one pixel, is drawn first so it shows as a shadow
                // under the coloured name.
                spriteBatch.DrawString(m_fMissile, player.GamerTag.ToString(), m_vName + new Vector2(1, 1), Color.Black);
                spriteBatch.DrawString(m_fMissile, player.GamerTag.ToString(), m_vName, player.ShipColor);

                // The shown score is the mission score plus the running score.
                long totalScore = player.MissionScore + player.Score;

                // Pads to nine digits with leading zeros. For example, 1234 shows as 000001234,
                // and longer numbers keep all their digits.
                spriteBatch.DrawString(m_fMissile, totalScore.ToString("000000000"), m_vScore + new Vector2(1, 1), Color.Black);
                spriteBatch.DrawString(m_fMissile, totalScore.ToString("000000000"), m_vScore, Color.Gold);
                #endregion
            }
        }
        /// <summary>
        /// Loads the fixed HUD coordinates for one player slot into the shared position fields.
        /// Callers must run it for each player before drawing that player's icons, name or score.
        /// An index outside One to Four leaves the previous values.
        /// </summary>
        private void DetermineHudPositions(PlayerIndex index)
        {
            switch (index)
            {
                case PlayerIndex.One:
                    m_vName.X = Hud_Config.P1NameX;
                    m_vName.Y = Hud_Config.P1NameY;
                    m_vScore.X = Hud_Config.P1ScoreX;
                    m_vScore.Y = Hud_Config.P1ScoreY;
                    m_vMissile.X = Hud_Config.P1MissileIconX;
                    m_vMissile.Y = Hud_Config.P1MissileIconY;
                    m_vMissileText.X = Hud_Config.P1MissileNumX;
                    m_vMissileText.Y = Hud_Config.P1MissileNumY;
                    m_vBeamIcon.X = Hud_Config.P1BeamX;
                    m_vBeamIcon.Y = Hud_Config.P1BeamY;
                    m_vCrazy88Icon.X = Hud_Config.P1Crazy88X;
                    m_vCrazy88Icon.Y = Hud_Config.P1Crazy88Y;
                    m_vBombIcon.X = Hud_Config.P1BombX;
                    m_vBombIcon.Y = Hud_Config.P1BombY;
                    break;
                case PlayerIndex.Two:
                    m_vName.X = Hud_Config.P2NameX;
                    m_vName.Y = Hud_Config.P2NameY;
                    m_vScore.X = Hud_Config.P2ScoreX;
                    m_vScore.Y = Hud_Config.P2ScoreY;
                    m_vMissile.X = Hud_Config.P2MissileIconX;
                    m_vMissile.Y = Hud_Config.P2MissileIconY;
                    m_vMissileText.X = Hud_Config.P2MissileNumX;
                    m_vMissileText.Y = Hud_Config.P2MissileNumY;
                    m_vBeamIcon.X = Hud_Config.P2BeamX;
                    m_vBeamIcon.Y = Hud_Config.P2BeamY;
                    m_vCrazy88Icon.X = Hud_Config.P2Crazy88X;
                    m_vCrazy88Icon.Y = Hud_Config.P2Crazy88Y;
                    m_vBombIcon.X = Hud_Config.P2BombX;
                    m_vBombIcon.Y = Hud_Config.P2BombY;
                    break;
                case PlayerIndex.Three:
                    m_vName.X = Hud_Config.P3NameX;
                    m_vName.Y = Hud_Config.P3NameY;
                    m_vScore.X = Hud_Config.P3ScoreX;
                    m_vScore.Y = Hud_Config.P3ScoreY;
                    m_vMissile.X = Hud_Config.P3MissileIconX;
                    m_vMissile.Y = Hud_Config.P3MissileIconY;
                    m_vMissileText.X = Hud_Config.P3MissileNumX;
                    m_vMissileText.Y = Hud_Config.P3MissileNumY;
                    m_vBeamIcon.X = Hud_Config.P3BeamX;
                    m_vBeamIcon.Y = Hud_Config.P3BeamY;
                    m_vCrazy88Icon.X = Hud_Config.P3Crazy88X;
                    m_vCrazy88Icon.Y = Hud_Config.P3Crazy88Y;
                    m_vBombIcon.X = Hud_Config.P3BombX;
                    m_vBombIcon.Y = Hud_Config.P3BombY;
                    break;
                case PlayerIndex.Four:
                    m_vName.X = Hud_Config.P4NameX;
                    m_vName.Y = Hud_Config.P4NameY;
                    m_vScore.X = Hud_Config.P4ScoreX;
                    m_vScore.Y = Hud_Config.P4ScoreY;
                    m_vMissile.X = Hud_Config.P4MissileIconX;
                    m_vMissile.Y = Hud_Config.P4MissileIconY;
                    m_vMissileText.X = Hud_Config.P4MissileNumX;
                    m_vMissileText.Y = Hud_Config.P4MissileNumY;
                    m_vBeamIcon.X = Hud_Config.P4BeamX;
                    m_vBeamIcon.Y = Hud_Config.P4BeamY;
                    m_vCrazy88Icon.X = Hud_Config.P4Crazy88X;
                    m_vCrazy88Icon.Y = Hud_Config.P4Crazy88Y;
                    m_vBombIcon.X = Hud_Config.P4BombX;
                    m_vBombIcon.Y = Hud_Config.P4BombY;
                    break;

            }
        }

        /// <summary>
        /// Adding an index that is already present does nothing. Otherwise a new Player is
        /// appended, along with an Animation built from the ship strip, which LoadContent should
        /// already have loaded.
        /// </summary>
        public void AddPlayer(PlayerIndex index)
        {
            foreach (Player player in m_Players)
            {
                if (player.Index == index)
                {
                    return;
                }
            }
            // not in the list already
            m_Players.Add(new Player(index));
            m_PlayerAnimations.Add(new Animation(m_tPlayerAnimation, 0.3f, false));
        }

        /// <summary>
        /// Indexes by list position, not by PlayerIndex; an out-of-range i throws.
        /// </summary>
        public Player GetPlayer(int i)
        {
            return m_Players[i];
        }

        /// <summary>
        /// A linear search by PlayerIndex.
        /// </summary>
        public bool IsPlaying(PlayerIndex index)
        {
            for (int i = 0; i < m_Players.Count; ++i)
            {
                if (m_Players[i].Index == index)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the first player with the given index. If there is none, it does nothing.
        /// </summary>
        public void RemovePlayer(PlayerIndex index)
        {
            for (int i = 0; i < m_Players.Count; ++i)
            {
                if (m_Players[i].Index == index)
                {
                    m_Players.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Number of players in the list.
        /// </summary>
        public int Count()
        {
            return m_Players.Count;
        }

        /// <summary>
        /// Maps a level number to a colour, from 0 (transparent) up to 5 (purple). Negative or
        /// larger values also give purple.
        /// </summary>
        private Color GetColor(int i)
        {
            switch (i)
            {
                case 0:
                    return Color.Transparent;
                case 1:
                    return Color.Yellow;
                case 2:
                    return Color.Orange;
                case 3:
                    return Color.Red;
                case 4:
                    return Color.DarkCyan;
                case 5:
                    return Color.Purple;
                default:
                    return Color.Purple;
            }
        }
    }
}
