/*
 * Plays the end-of-game scene: a turret turns in the middle of the screen and sweeps three
 * scrolling beam cannons across the enemies that the Phases object spawns, damaging and destroying
 * them with explosions and sounds. A black overlay with a success or failure image covers the
 * scene at first, and any player's A or Start press skips it. LoadContent must run before the
 * first Update or Draw, since it builds the textures, the turret rectangle and the cannon angles
 * and distances that both use. Each frame Update turns the turret and does the hit tests. Draw
 * then renders the beams at the same angles and behind the same delay gates. Reset restores the
 * timers and angles for a new run.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PaperCraft
{
    class EndGame
    {
        #region Fields
        /// <summary>
        /// Built with end-game values in the constructor; its Enemies list is updated here and
        /// shrunk by BeamCannon when a ship dies.
        /// </summary>
        private Phases m_Phases;
        private ShipExplosion m_ShipExplosion;
        private Players m_Players;

        private gameAudio m_Audio;

        private Microsoft.Xna.Framework.Content.ContentManager m_Content;
        private Texture2D m_tBackground;
        private Texture2D m_tBase;
        private Texture2D m_tReactor1;
        private Texture2D m_tReactor2;
        private Texture2D m_tReactor3;
        private Texture2D m_tReactor4;
        private Texture2D m_tReactor5;
        private Texture2D m_tReactor6;
        private Texture2D m_tTurret;
        private Texture2D m_tTurretBack;
        private Texture2D m_tBlackOverlay;

        private Texture2D m_tBeamCannon;

        private Texture2D m_tSuccess;
        private Texture2D m_tFailure;

        /// <summary>
        /// Seconds of fade left; Draw also uses it directly as the overlay alpha and the tint of
        /// the result image.
        /// </summary>
        private float FadeIn = 12.0f;

        private float Rotation = 0;
        /// <summary>
        /// Turret spin in radians per second, raised by Update until it reaches MaxSpeed.
        /// </summary>
        private float RotationSpeed = 0;

        /// <summary>
        /// Current world angle in radians of each cannon. Each starts at the angle of its
        /// configured offset and gains the same amount as Rotation every frame, so the cannons stay
        /// fixed to the turret.
        /// </summary>
        private float Offset1 = 0;
        private float Offset2 = 0;
        private float Offset3 = 0;

        /// <summary>
        /// Scroll offset in pixels of each beam texture, advancing 600 px/s and wrapping at the
        /// texture width.
        /// </summary>
        private float BeamPosition1 = 0;
        private float BeamPosition2 = 0;
        private float BeamPosition3 = 0;

        private Rectangle Screen;
        private Rectangle Turret;
        /// <summary>
        /// Source rectangle into the beam texture; Draw rewrites it for each piece of each beam.
        /// </summary>
        private Rectangle m_rCannon;
        /// <summary>
        /// Destination rectangle of a beam piece; its height is half the texture height, and Draw
        /// moves it along the beam as pieces are laid end to end.
        /// </summary>
        private Rectangle m_rCannonLoc;

        private Vector2 m_vOrigin;
        /// <summary>
        /// Origin at the left edge, half way down, so each beam piece pivots about its start point
        /// on the cannon axis.
        /// </summary>
        private Vector2 m_vBeamCannon;

        private Vector2 m_vSuccess;
        private Vector2 m_vFailure;

        /// <summary>
        /// Acceleration schedule: every SpeedTimer seconds Divisor halves, so the speed gain per
        /// second doubles. Starting from 60, about 2/60 rad/s is gained in the first 2 s, 2/30 in
        /// the next, and so on. Speed passes 2.1 rad/s after 12 s and reaches MaxSpeed about 1.8 s
        /// later.
        /// </summary>
        private float SpeedTimer = 2.0f;
        private float CurrentTimer = 0;

        private float Divisor = 60;
        private float MaxSpeed = 4;

        private float Distance1 = 0;
        private float Distance2 = 0;
        private float Distance3 = 0;

        /// <summary>
        /// Seconds after the fade ends before beams 1, 2 and 3 appear and start doing damage;
        /// DelayTimer counts this time.
        /// </summary>
        private float Delay1 = 0.3f;
        private float Delay2 = 1.0f;
        private float Delay3 = 2.0f;
        private float DelayTimer = 0;

        /// <summary>
        /// Set the first time each beam is drawn, so its activation sound plays once per run.
        /// </summary>
        private bool Activate1 = false;
        private bool Activate2 = false;
        private bool Activate3 = false;

        /// <summary>
        /// Previous A and Start state per entry of PlayerList, used for edge detection. Starting
        /// them at true means a button still held from the previous screen must be released and
        /// pressed again to skip the fade.
        /// </summary>
        private bool[] PressedA = new bool[4] { true, true, true, true };
        private bool[] PressedStart = new bool[4] { true, true, true, true };

        private bool BeginSpawnage = false;
        /// <summary>
        /// Seconds until DisplayScores turns true.
        /// </summary>
        private float ShowScores = 32.0f;

        public  bool DisplayScores = false;
        #endregion

        /// <summary>
        /// Which beam gets the hit test this update, cycling 0, 1, 2.
        /// </summary>
        private int rotate = 0;
        public Microsoft.Xna.Framework.Color BeamColor;

        public bool PlayerWon = false;

        /// <summary>
        /// Keeps the audio and players for later calls, and creates the phase and explosion helpers
        /// that LoadContent then loads. PlayerWon is set to true here; callers may change it
        /// through the public field.
        /// </summary>
        public EndGame(gameAudio audio, Players players)
        {
            m_Players = players;
            DisplayScores = false;

            PlayerWon = true;
            m_Audio = audio;
            m_Phases = new Phases();
            m_Phases.SetEndGameValues();
            m_ShipExplosion = new ShipExplosion();

            BeamColor = Color.Red;
        }

        public void LoadContent(IServiceProvider services)
        {
            // The content manager is created only once, so a second call reuses it.
            if(m_Content == null)
                m_Content = new Microsoft.Xna.Framework.Content.ContentManager(services, "Content");

            m_Phases.LoadContent(ref m_Content);
            m_ShipExplosion.LoadContent(ref m_Content);
            //Loads Backgrounds and HUD
            m_tBackground = m_Content.Load<Texture2D>("Backgrounds/EndGame/concrete");
            m_tBase = m_Content.Load<Texture2D>("Backgrounds/EndGame/base");
            m_tReactor1 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor1");
            m_tReactor2 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor2");
            m_tReactor3 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor3");
            m_tReactor4 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor4");
            m_tReactor5 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor5");
            m_tReactor6 = m_Content.Load<Texture2D>("Backgrounds/EndGame/reactor6");
            m_tTurret = m_Content.Load<Texture2D>("Backgrounds/EndGame/turret");
            m_tTurretBack = m_Content.Load<Texture2D>("Backgrounds/EndGame/turret-back");
            m_tBlackOverlay = m_Content.Load<Texture2D>("Overlays/BlackDot");
            m_tBeamCannon = m_Content.Load<Texture2D>(Skill_Config.CannonTexture);
            m_tSuccess = m_Content.Load<Texture2D>("Backgrounds/EndGame/success");
            m_tFailure = m_Content.Load<Texture2D>("Backgrounds/EndGame/failure");

            // Pivot of the turret textures in texture pixels, used for both the back and the top
            // layer.
            m_vOrigin = new Vector2(156, 196);
            Screen = new Rectangle(0, 0, ScreenDimensions.BackBufferWidth, ScreenDimensions.BackBufferHeight);
            // The turret is placed 40 px left of and 15 px below the configured centre. Its X and
            // Y are also the pivot from which each cannon position is measured.
            Turret = new Rectangle((int)End_Game_Config.turret_center.X - 40, (int)End_Game_Config.turret_center.Y + 15, m_tTurret.Width, m_tTurret.Height);
            
            m_rCannon = new Rectangle( 0, 0, m_tBeamCannon.Width, m_tBeamCannon.Height );
            m_rCannonLoc = new Rectangle(0, 0, m_tBeamCannon.Width, m_tBeamCannon.Height / 2);
            m_vBeamCannon = new Vector2( 0, m_tBeamCannon.Height / 2);
            
            // Centres each result image on (640, 360); for a 400 x 100 image that gives (440,
            // 310).
            m_vSuccess = new Vector2(640.0f - ( m_tSuccess.Width / 2 ), 360.0f - ( m_tSuccess.Height / 2 ) );
            m_vFailure = new Vector2(640.0f - ( m_tFailure.Width / 2 ), 360.0f - ( m_tFailure.Height / 2 ) );
            
            // Atan2 of each configured cannon offset gives its starting angle. An offset of (30,
            // 40), for example, starts at about 0.93 rad.
            Offset1 = (float)Math.Atan2( End_Game_Config.cannon1.Y, End_Game_Config.cannon1.X );
            Offset2 = (float)Math.Atan2( End_Game_Config.cannon2.Y, End_Game_Config.cannon2.X );
            Offset3 = (float)Math.Atan2( End_Game_Config.cannon3.Y, End_Game_Config.cannon3.X );
            
            // The distance from a point to that point plus an offset is just the length of the
            // offset, e.g. 50 for (30, 40). Together with the angle, it puts the cannon at Turret
            // + (cos, sin) times distance at any rotation.
            Distance1 = Vector2.Distance( new Vector2( Turret.X, Turret.Y ), new Vector2(Turret.X + End_Game_Config.cannon1.X, Turret.Y + End_Game_Config.cannon1.Y) );
            Distance2 = Vector2.Distance( new Vector2( Turret.X, Turret.Y ), new Vector2(Turret.X + End_Game_Config.cannon2.X, Turret.Y + End_Game_Config.cannon2.Y) );
            Distance3 = Vector2.Distance( new Vector2( Turret.X, Turret.Y ), new Vector2(Turret.X + End_Game_Config.cannon3.X, Turret.Y + End_Game_Config.cannon3.Y) );

        }

        public void Update( GameTime gameTime )
        {
            // Seconds since the last update; every timer and speed below is scaled by it.
            float Delta = ( float ) (gameTime.ElapsedGameTime.TotalSeconds);
            // Input runs first, so a skip press zeroes FadeIn and the rotation branch runs in this
            // same update.
            HandleInput();

            // Nothing turns and no beam charges until the fade counter has run out; the beams
            // still scroll meanwhile, but damage ships only once they are shown.
            if( FadeIn != 0.0f ) {
                FadeIn -= Delta;
                if( FadeIn <= 0.0f ) FadeIn = 0.0f;
            }
            else {
                // The speed check comes before the increment, so the final step may take
                // RotationSpeed slightly past MaxSpeed.
                if( RotationSpeed < MaxSpeed ) {
                    CurrentTimer += Delta;
                    // Subtracting SpeedTimer instead of zeroing keeps any surplus time, so the
                    // halving stays on a 2 s rhythm.
                    if( CurrentTimer > SpeedTimer ) {
                        Divisor /= 2;
                        CurrentTimer -= SpeedTimer;
                    }
                    RotationSpeed = ( RotationSpeed + Delta / Divisor );
                 }
                else {
                    BeginSpawnage = true;
                }
                // The turret angle and all three cannon angles advance by the same amount, so the
                // beams keep their spacing.
                Rotation += Delta * RotationSpeed;
                Offset1 += Delta * RotationSpeed;
                Offset2 += Delta * RotationSpeed;
                Offset3 += Delta * RotationSpeed;

                // DelayTimer stops growing once it reaches Delay3, the last gate it needs to pass.
                if( DelayTimer < Delay3 ) DelayTimer += Delta;


            }
          
            #region Fire
            
            
            // The beam scrolls at 600 px/s and wraps by one texture width. With a 512 px texture,
            // 510 becomes 520 after a 1/60 s step and then 8 on the next frame, so the value can
            // briefly pass the width.
            if( BeamPosition1 < m_tBeamCannon.Width) BeamPosition1 += ( Delta * 600);
            else BeamPosition1 -= m_tBeamCannon.Width;
          
            if( BeamPosition2 < m_tBeamCannon.Width) BeamPosition2 += Delta * 600;
            else BeamPosition2 -= m_tBeamCannon.Width;

            if( BeamPosition3 < m_tBeamCannon.Width) BeamPosition3 += Delta * 600;
            else BeamPosition3 -= m_tBeamCannon.Width;
            #endregion
            
            m_Phases.EndGameUpdate( gameTime );
            m_ShipExplosion.Update( gameTime );

            for( int i = 0; i < m_Phases.Enemies.Count; i++ ) {
                Enemy enemy = m_Phases.Enemies[i];
                {
                    // Enemies are updated with 0.0f as their second argument.
                    enemy.Update( gameTime, 0.0f );
                }
            }

            // Only one of the three beams does damage in a given update, in the order 1, 2, 3, so
            // each beam hits at a third of the frame rate, once Draw shows it.
            if( rotate == 0) {
                if( DelayTimer > Delay1 )
                    BeamCannon( Offset1,
                                new Vector2((float)( Turret.X + Math.Cos( Offset1 ) * Distance1 ), (float)( Turret.Y + Math.Sin( Offset1 ) * Distance1 ) ) );
                rotate = 1;
            } else if( rotate == 1) {
                if( DelayTimer > Delay2 )
                    BeamCannon( Offset2,
                                new Vector2((float)( Turret.X + Math.Cos( Offset2 ) * Distance2 ), (float)( Turret.Y + Math.Sin( Offset2 ) * Distance2 ) ) );
                rotate = 2;
            } else {
                if( DelayTimer > Delay3 )
                    BeamCannon( Offset3,
                               new Vector2( (float)(Turret.X + Math.Cos( Offset3 ) * Distance3 ), (float)( Turret.Y + Math.Sin( Offset3 ) * Distance3 ) ) );
                rotate = 0;
            }

            // Counts down and sets DisplayScores once, on the update where the timer first drops
            // below zero.
            if( ShowScores > 0 ) {
                ShowScores -= Delta;
                if( ShowScores < 0 ) {
                    ShowScores = 0;
                    DisplayScores = true;
                }
            }
        }

        /// <summary>
        /// Treats the beam as a 2000 px segment from the muzzle along its angle and damages each
        /// roughly on-screen enemy whose collision circle touches it.
        /// </summary>
        private void BeamCannon( float offset, Vector2 pos ) {
            Vector2 start = ( pos );
            // 2000 px is long enough to reach past any point of a 1280 x 720 screen from the
            // turret.
            Vector2 pastEnd = new Vector2((float)( pos.X + ( Math.Cos( offset ) * 2000 ) ), (float)( pos.Y + ( Math.Sin( offset ) * 2000 ) ) );
                
            { //Attacking Enemies
                Vector2 startEdge;
                Vector2 pastEdge;
                Vector2 projected;
                Vector2 rejection;
                float projection;

                for( int j = 0; j < m_Phases.Enemies.Count; j++ ) {
                    Enemy enemy = m_Phases.Enemies[j];
                    // Only enemies whose position is near or inside the back buffer are tested, so
                    // ships still off screen take no damage.
                    if(
                       ( enemy.Position.X + (enemy.Dimensions.X / 2) ) >= 0 && ( enemy.Position.X )  <= ScreenDimensions.BackBufferWidth &&
                       ( enemy.Position.Y + (enemy.Dimensions.Y / 2) ) >= 0 && ( enemy.Position.Y )  <= ScreenDimensions.BackBufferHeight 
                       ) {
                        startEdge = enemy.PrimaryCD.Center;
                        startEdge -= start;
                        pastEdge = new Vector2( pastEnd.X, pastEnd.Y );
                        pastEdge -= start;

                        // Closest point on the segment: t = dot(centre - start, dir) / dot(dir,
                        // dir), clamped to 0..1, is the fraction along the segment nearest the
                        // circle centre.
                        float c1 = Vector2.Dot( pastEdge, pastEdge );

                        float c2 = Vector2.Dot( startEdge, pastEdge );
                        float dist = 0;
                        // Avoids a division by zero if the segment has no length; t then stays 0
                        // and the start point is used.
                        if(c1 != 0)
                            dist = c2 / c1;
                        // Clamping keeps the closest point on the segment, so a ship behind the
                        // muzzle is measured from the muzzle itself.
                        if( dist < 0 )
                            dist = 0;
                        else if( dist > 1 )
                            dist = 1;

                        projected = new Vector2( pastEdge.X, pastEdge.Y );
                        projected *= dist;
                        projected += start;

                        rejection = new Vector2( projected.X, projected.Y );
                        rejection -= enemy.PrimaryCD.Center;

                        // Squared lengths are compared, avoiding a square root. With start (0,0),
                        // end (2000,0), centre (100,30) and radius 40: t = 0.05, the closest point
                        // is (100,0), and 900 <= 1600 counts as a hit.
                        double len = Vector2.Dot( rejection, rejection );
                        double sim = enemy.PrimaryCD.Radius * enemy.PrimaryCD.Radius;
                        
                        if( len <= sim ) {
                            // Each hit takes 5 health. At 60 updates per second each beam is
                            // tested 20 times a second, so one beam can remove up to 100 health
                            // per second from a ship.
                            int damage = 5;
                            enemy.Health -= damage;
                        
                            if( enemy.Health <= 0 ) {
                                enemy.Dead = true;
                                // Removal moves later ships down one slot, and the post-decrement
                                // makes the loop revisit this index so none is skipped.
                                m_Phases.Enemies.RemoveAt( j-- );
                                PlaySound( enemy.enemyType, enemySoundType.DEATH );

                                m_ShipExplosion.Explosion( enemy.CenterPosition, enemy.enemyType, enemy.ShipColor );
                            } else
                            {
                                // A ship that survives gets a smaller hit explosion sized by its
                                // radius and the damage, plus a hull sound.
                                m_ShipExplosion.Explosion(enemy.PrimaryCD.Center, enemy.PrimaryCD.Radius, damage, enemy.ShipColor);
                                PlaySound( enemy.enemyType, enemySoundType.HULL );
                            }
                        }
                    }
                }//Enemy
            }
        }

        /// <summary>
        /// Draws back to front: ground, reactors and base, turret back, low explosions, ships,
        /// beams, turret top, high explosions, then the fade overlay. The beams are gated by the
        /// same DelayTimer thresholds that Update uses for damage.
        /// </summary>
        public void Draw( SpriteBatch spriteBatch, GameTime gameTime )
        {
            spriteBatch.Draw( m_tBackground, Vector2.Zero, Color.White );

            spriteBatch.Draw( m_tReactor1, End_Game_Config.reactor1, Color.White );
            spriteBatch.Draw( m_tReactor2, End_Game_Config.reactor2, Color.White );
            spriteBatch.Draw( m_tReactor3, End_Game_Config.reactor3, Color.White );
            spriteBatch.Draw( m_tReactor4, End_Game_Config.reactor4, Color.White );
            spriteBatch.Draw( m_tReactor5, End_Game_Config.reactor5, Color.White );
            spriteBatch.Draw( m_tReactor6, End_Game_Config.reactor6, Color.White );
            spriteBatch.Draw( m_tBase, End_Game_Config.theBase, Color.White );

            // The turret back turns with Rotation about m_vOrigin, under the ships and beams.
            spriteBatch.Draw( m_tTurretBack, Turret, null, Color.White, Rotation, m_vOrigin, SpriteEffects.None, 0.0f );

            m_ShipExplosion.DrawBottom( spriteBatch, gameTime, false );
            m_Phases.DrawShips( spriteBatch );

            Rectangle Cannon;
            if( DelayTimer > Delay1 ) {
                if( Activate1 == false ) {
                    Activate1 = true;
                    m_Audio.PlaySound( audioType.PLAYER_SKILL_BEAM_ACTIVATE );
                }
                // This looping beam sound is requested every frame once the first beam is live.
                m_Audio.PlayLoopingSound(audioType.PLAYER_SKILL_BIG_BEAM_WEAPON, 1);
                
                m_rCannonLoc.X = (int)( Turret.X + ( Math.Cos( Offset1 ) * Distance1 ) );
                m_rCannonLoc.Y = (int)( Turret.Y + ( Math.Sin( Offset1 ) * Distance1 ) );
                
                m_vBeamCannon.X = 0;
                // Each beam is built from one partial piece plus two full pieces. The partial
                // piece is the last BeamPosition pixels of the texture, drawn at the muzzle, and
                // its growth makes the pattern scroll outward. With a 256 px texture and
                // BeamPosition 100, the source spans x 156 to 256, and the beam is 612 px long in
                // all.
                Cannon = new Rectangle((int)BeamPosition1, 0, m_tBeamCannon.Width, m_tBeamCannon.Height);
                
                m_rCannon = Cannon;
                m_rCannon.Width = Cannon.X;
                m_rCannon.X = m_tBeamCannon.Width - Cannon.X;

                m_rCannonLoc.Width = m_rCannon.Width;

                spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon, BeamColor, Offset1, m_vBeamCannon, SpriteEffects.None, 0.0f );
                
                // Moves the destination along the beam angle by the width just drawn, so the next
                // piece starts where this one ended.
                m_rCannonLoc.X += (int)( Math.Cos( Offset1 ) * m_rCannon.Width );
                m_rCannonLoc.Y += (int)( Math.Sin( Offset1 ) * m_rCannon.Width );
                
                // The remaining pieces use the whole texture width.
                m_rCannon.X = 0;
                m_rCannon.Width = m_tBeamCannon.Width;
                m_rCannonLoc.Width = m_tBeamCannon.Width;

                // Two full copies follow the partial piece; the position is rounded to whole
                // pixels at each step.
                for( int i = 0; i < 2; ++i) {
                    spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon, BeamColor, Offset1, m_vBeamCannon, SpriteEffects.None, 0.0f );
                    m_rCannonLoc.X += (int)( Math.Cos( Offset1 ) * m_rCannon.Width );
                    m_rCannonLoc.Y += (int)( Math.Sin( Offset1 ) * m_rCannon.Width );
                }
            }

            // Beam 2 is built the same way as beam 1, from its own angle, distance and scroll
            // offset.
            if( DelayTimer > Delay2 ) {
                if( Activate2 == false ) {
                    Activate2 = true;
                    m_Audio.PlaySound( audioType.PLAYER_SKILL_BEAM_ACTIVATE );
                }

                m_rCannonLoc.X = (int)( Turret.X + ( Math.Cos( Offset2 ) * Distance2 ) );
                m_rCannonLoc.Y = (int)( Turret.Y + ( Math.Sin( Offset2 ) * Distance2 ) );
                
                m_vBeamCannon.X = 0;
                Cannon = new Rectangle((int)BeamPosition2, 0, m_tBeamCannon.Width, m_tBeamCannon.Height);
                
                m_rCannon = Cannon;
                m_rCannon.Width = Cannon.X;
                m_rCannon.X = m_tBeamCannon.Width - Cannon.X;

                m_rCannonLoc.Width = m_rCannon.Width;

                spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon,  BeamColor, Offset2, m_vBeamCannon, SpriteEffects.None, 0.0f );
                
                m_rCannonLoc.X += (int)( Math.Cos( Offset2 ) * m_rCannon.Width );
                m_rCannonLoc.Y += (int)( Math.Sin( Offset2 ) * m_rCannon.Width );
                
                m_rCannon.X = 0;
                m_rCannon.Width = m_tBeamCannon.Width;
                m_rCannonLoc.Width = m_tBeamCannon.Width;

                for( int i = 0; i < 2; ++i) {
                    spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon, BeamColor, Offset2, m_vBeamCannon, SpriteEffects.None, 0.0f );
                    m_rCannonLoc.X += (int)( Math.Cos( Offset2 ) * m_rCannon.Width );
                    m_rCannonLoc.Y += (int)( Math.Sin( Offset2 ) * m_rCannon.Width );
                }
            }

            // Beam 3 is built the same way, using its own angle, distance and scroll offset.
            if( DelayTimer > Delay3 ) {
                if( Activate3 == false ) {
                    Activate3 = true;
                    m_Audio.PlaySound( audioType.PLAYER_SKILL_BEAM_ACTIVATE );
                }
                m_rCannonLoc.X = (int)( Turret.X + ( Math.Cos( Offset3 ) * Distance3 ) );
                m_rCannonLoc.Y = (int)( Turret.Y + ( Math.Sin( Offset3 ) * Distance3 ) );
                
                m_vBeamCannon.X = 0;
                Cannon = new Rectangle((int)BeamPosition3, 0, m_tBeamCannon.Width, m_tBeamCannon.Height);
                
                m_rCannon = Cannon;
                m_rCannon.Width = Cannon.X;
                m_rCannon.X = m_tBeamCannon.Width - Cannon.X;

                m_rCannonLoc.Width = m_rCannon.Width;

                spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon, BeamColor, Offset3, m_vBeamCannon, SpriteEffects.None, 0.0f );
                
                m_rCannonLoc.X += (int)( Math.Cos( Offset3 ) * m_rCannon.Width );
                m_rCannonLoc.Y += (int)( Math.Sin( Offset3 ) * m_rCannon.Width );
                
                m_rCannon.X = 0;
                m_rCannon.Width = m_tBeamCannon.Width;
                m_rCannonLoc.Width = m_tBeamCannon.Width;

                for( int i = 0; i < 2; ++i) {
                    spriteBatch.Draw( m_tBeamCannon, m_rCannonLoc, m_rCannon, BeamColor, Offset3, m_vBeamCannon, SpriteEffects.None, 0.0f );
                    m_rCannonLoc.X += (int)( Math.Cos( Offset3 ) * m_rCannon.Width );
                    m_rCannonLoc.Y += (int)( Math.Sin( Offset3 ) * m_rCannon.Width );
                }
            }

            // The turret top is drawn after the beams, so it covers their starting ends.
            spriteBatch.Draw( m_tTurret, Turret, null, Color.White, Rotation, m_vOrigin, SpriteEffects.None, 0.0f );

            m_ShipExplosion.DrawTop( spriteBatch, gameTime, false );

            // The overlay alpha is FadeIn itself. XNA's float Color constructor clamps each
            // component to 0..1, so the overlay stays fully opaque until the last second of the
            // fade and then fades out.
            if( FadeIn != 0.0f ) {
                spriteBatch.Draw( m_tBlackOverlay, Screen, new Color( 0.0f, 0.0f, 0.0f, FadeIn ) );

                // The result image is tinted by the same fading value, and the choice of image
                // comes from the PlayerWon field.
                if( PlayerWon == true )
                    spriteBatch.Draw( m_tSuccess, m_vSuccess, new Color( FadeIn, FadeIn, FadeIn, FadeIn ) );
                else
                    spriteBatch.Draw( m_tFailure, m_vFailure, new Color( FadeIn, FadeIn, FadeIn, FadeIn ) );
            }

        }

        /// <summary>
        /// Skips the fade when any listed player newly presses A or Start. It does nothing once the
        /// fade has ended.
        /// </summary>
        private void HandleInput() {
            if( FadeIn == 0.0f ) return;

            for( int i = 0; i < m_Players.PlayerList.Count; i++ ) {
                Player player = m_Players.PlayerList[i];
                
                // Each player's pad is read by that player's own index. PressedA and PressedStart
                // are indexed by list position, which gives room for four players.
                GamePadState gpState = GamePad.GetState( player.Index );
                // Requiring the previous state to be up counts a press only on the frame it
                // begins, never while the button is held.
                if( gpState.Buttons.A == ButtonState.Pressed
                    && PressedA[i] == false ) {
                    FadeIn = 0.0f;
                }
                if( gpState.Buttons.Start == ButtonState.Pressed
                    && PressedStart[i] == false ) {
                    FadeIn = 0.0f;
                }

                // The state is stored after the checks, so the next frame compares against this
                // one.
                PressedA[i] = ( gpState.Buttons.A == ButtonState.Pressed );
                PressedStart[i] = ( gpState.Buttons.Start == ButtonState.Pressed );
            }

        }

        /// <summary>
        /// Restores the run state for a replay. The fade here is 8 s and the score wait 20 s,
        /// against the initial 12 s and 32 s. The button states go back to pressed, so held buttons
        /// cannot skip the new fade.
        /// </summary>
        public void Reset() {
            PressedA = new bool[4] { true, true, true, true };
            PressedStart = new bool[4] { true, true, true, true };

            FadeIn = 8.0f;
            DisplayScores = false;

            Rotation = 0;
            RotationSpeed = 0;

            Offset1 = 0;
            Offset2 = 0;
            Offset3 = 0;

            BeamPosition1 = 0;
            BeamPosition2 = 0;
            BeamPosition3 = 0;
            
            Distance1 = 0;
            Distance2 = 0;
            Distance3 = 0;

            SpeedTimer = 2.0f;
            CurrentTimer = 0;

            Divisor = 60;
            MaxSpeed = 4;

            Delay1 = 0.3f;
            Delay2 = 1.0f;
            Delay3 = 2.0f;
            DelayTimer = 0;

            ShowScores = 20.0f;

            // The cannon angles are recomputed from their configured offsets, overwriting the
            // zeros set above.
            Offset1 = (float)Math.Atan2( End_Game_Config.cannon1.Y, End_Game_Config.cannon1.X );
            Offset2 = (float)Math.Atan2( End_Game_Config.cannon2.Y, End_Game_Config.cannon2.X );
            Offset3 = (float)Math.Atan2( End_Game_Config.cannon3.Y, End_Game_Config.cannon3.X );

            Activate1 = false;
            Activate2 = false;
            Activate3 = false;
        }

        /// <summary>
        /// Maps an enemy type and sound kind to an audio cue. Several ship types share one cue set,
        /// and unlisted types or kinds play nothing. Only HULL and DEATH are sent from the beam
        /// code in this class.
        /// </summary>
        private void PlaySound( EnemyType eType, enemySoundType sdType ) {
            switch( eType ) {
                case EnemyType.ARC:
                    switch( sdType ) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound( audioType.ENEMY_ARC_HULL );
                            break;
                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound( audioType.ENEMY_ARC_SHIELD );
                            break;
                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound( audioType.ENEMY_ARC_MISSILE );
                            break;
                        case enemySoundType.DEATH:
                            m_Audio.PlaySound( audioType.ENEMY_ARC_DEATH);
                            break;
                        default:
                            break;
                    }
                    break;
                // Both Bowler variants and the Vampire use the Bowler cues.
                case EnemyType.BOWLER:
                case EnemyType.BOWLER2:
                case EnemyType.VAMPIRE:
                    switch( sdType ) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound( audioType.ENEMY_BOWLER_HULL );
                            break;
                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound( audioType.ENEMY_BOWLER_SHIELD );
                            break;
                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound( audioType.ENEMY_BOWLER_MISSILE );
                            break;
                        case enemySoundType.DEATH:
                            m_Audio.PlaySound( audioType.ENEMY_BOWLER_DEATH );
                            break;
                        default:
                            break;
                    }
                    break;
                case EnemyType.HULK:
                    switch( sdType ) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound( audioType.ENEMY_HULK_HULL );
                            break;
                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound( audioType.ENEMY_HULK_SHIELD );
                            break;
                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound( audioType.ENEMY_HULK_MISSILE);
                            break;
                        case enemySoundType.DEATH:
                            m_Audio.PlaySound( audioType.ENEMY_HULK_DEATH);
                            break;
                        default:
                            break;
                    }
                    break;
                // The refinery cannon uses refinery cues for hits and destruction, but the Hulk
                // cue for missiles.
                case EnemyType.REF_SMALL_CANNON:
                    switch( sdType ) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound( audioType.REFINERY_STRUCTURE_HIT );
                            break;
                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound( audioType.REFINERY_SHIELD_HIT );
                            break;
                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound( audioType.ENEMY_HULK_MISSILE );
                            break;
                        case enemySoundType.DEATH:
                            m_Audio.PlaySound( audioType.REFINERY_STRUCTURE_DESTROYED );
                            break;
                        default:
                            break;
                    }
                    break;
                // Battleships and carriers share one cue set.
                case EnemyType.BATTLESHIP:
                case EnemyType.CARRIER:
                    switch( sdType ) {
                        case enemySoundType.HULL:
                            m_Audio.PlaySound( audioType.ENEMY_BATTLESHIP_HULL );
                            break;
                        case enemySoundType.SHIELD:
                            m_Audio.PlaySound( audioType.ENEMY_BATTLESHIP_SHIELD );
                            break;
                        case enemySoundType.MISSILE:
                            m_Audio.PlaySound( audioType.ENEMY_BATTLESHIP_MISSILE );
                            break;
                        case enemySoundType.DEATH:
                            m_Audio.PlaySound( audioType.ENEMY_BATTLESHIP_DEATH );
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
