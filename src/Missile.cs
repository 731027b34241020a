using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PaperCraft
{
    class Missile
    {
        private Vector2 Velocity = new Vector2();
        public Vector2 Position = new Vector2();
        public bool Spawned;
        public bool PlayerMissile;
        public float Direction;

        private Vector2 m_vDimensions;
        private float Speed;

        public float sizeModifier;
        // used by the turretenemy to help make it look like the saw blade is spinning
        public float Rotation;
        public Enemy EnemyTarget;
        public Player PlayerTarget;
        private Color m_Color;
        private Circle m_BoundingCircle;
        private int m_nDamage;
        private bool m_bOffScreen;
        public int PlayerPosition;
        private float Timer;

        /// <summary>
        /// color of missile
        /// </summary>
        public Color MissileColor { get { return m_Color; } }

        /// <summary>
        /// bounding circle of missile
        /// </summary>
        public Circle BoundingCircle { get { return m_BoundingCircle; } }

        /// <summary>
        /// attack damage of missile
        /// </summary>
        public int Power { get { return m_nDamage; } }

        /// <summary>
        /// whether the missile has left the screen
        /// </summary>
        public bool OffScreen { get { return m_bOffScreen; } }

        /// <summary>
        /// creates an inactive missile aimed at the given enemy
        /// </summary>
        /// <param name="enemy"></param>
        public Missile(Enemy enemy)
        {
            EnemyTarget = enemy;
            Spawned = false;
        }

        public Missile(Player player)
        {
            PlayerTarget = player;
            Spawned = false;
        }

        public Missile(Vector2 position, Player player, float dir, Vector2 dimensions, Color color)
        {
            PlayerPosition = -1;
            m_vDimensions = dimensions;
            // The radius is half the height. The centre starts at the middle of the sprite, but
            // Update later sets it to Position.
            m_BoundingCircle = new Circle(position + m_vDimensions / 2.0f, m_vDimensions.Y / 2.0f);
            Direction = dir;
            // Both firing constructors give the same fixed damage of 10 and a speed of 600 pixels
            // per second.
            m_nDamage = 10;
            PlayerTarget = player;
            EnemyTarget = null;
            Position = position;
            PlayerMissile = false;
            Speed = 600;
            m_Color = color;
            Timer = 0;

            Initialize();
        }

        public Missile(Vector2 position, Enemy enemy, float dir, Vector2 dimensions, Color color, int playerPos)
        {
            PlayerPosition = playerPos;
            Direction = dir;
            m_vDimensions = dimensions;
            m_BoundingCircle = new Circle(position + m_vDimensions / 2.0f, m_vDimensions.Y / 2.0f);
            m_nDamage = 10;
            EnemyTarget = enemy;
            PlayerTarget = null;
            Position = position;
            PlayerMissile = true;
            Speed = Missile_Config.PlayerMissileSpeed;
            m_Color = color;
            Timer = 0;

            Initialize();
        }

        /// <summary>
        /// by immediatly setting the objects status to active, will spawn the missile
        /// </summary>
        private void Initialize()
        {
            Spawned = true;
        }

        /// <summary>
        /// Used to move the missle and update it to the game over frame rate
        /// </summary>
        public void Update(float elapsed)
        {
            if (sizeModifier < 0.7f) // this is only used by the turret enemy, it will remove the rotation effect after a set amount of time has passed
            {
                // Spin runs even before the spawn check, so an unspawned missile still turns.
                // sizeModifier starts at 0 and grows 3 per second, so the fast spin of -9 rad/s
                // lasts about 0.23 s (0.7 / 3) before dropping to -4 rad/s.
                this.Rotation += elapsed*Missile_Config.CrosshairRotationSpeedFast;
                sizeModifier += elapsed*Missile_Config.CrosshairLockSpeed;

                // Clamp so the else branch takes over next frame and sizeModifier never exceeds
                // 0.7.
                if (sizeModifier > 0.7f)
                    sizeModifier = 0.7f;
            }
            else
            {
                this.Rotation += elapsed*Missile_Config.CrosshairRotationSpeedSlow;
            }
                              

            if (!Spawned)
                return;
        
            Timer += elapsed;
            // after 1.5 seconds a missile that has left the screen is marked as off screen
            if (Timer > 1.5)
            {
                // The 1280x720 area is widened by one missile size on each side, so the missile is
                // fully out of view before it is flagged.
                if (Position.X < m_vDimensions.X * -1 || Position.X > m_vDimensions.X + ScreenDimensions.BackBufferWidth ||
                    Position.Y < m_vDimensions.Y * -1 || Position.Y > m_vDimensions.Y + ScreenDimensions.BackBufferHeight)
                {
                    m_bOffScreen = true;
                    return;
                }
            }

            // missle will rotate to face the correct target
            // Player missiles home on their enemy, enemy missiles on their player.
            if (EnemyTarget != null ? !EnemyTarget.Dead : PlayerTarget.IsAlive)
            {
                Vector2 target = EnemyTarget != null ? EnemyTarget.PrimaryCD.Center : PlayerTarget.PrimaryCD.Center;
                float DirToTarget = (float)Math.Atan2((target.Y - Position.Y),
                                                    (target.X - Position.X));

                float AngleToTarget, CurrentAngle;
                // Atan2 returns (-pi, pi]. This maps it to [0, 2pi) measured the other way round,
                // e.g. -pi/2 becomes pi/2 and pi/2 becomes 3pi/2, so the two angles can be
                // compared on one scale.
                if (DirToTarget <= 0)
                    AngleToTarget = Math.Abs(DirToTarget);
                else
                    AngleToTarget = (float)(Constant.DOUBLEPI) - DirToTarget;


                // Direction goes through the same mapping so it matches AngleToTarget.
                if (Direction <= 0)
                    CurrentAngle = Math.Abs(Direction);
                else
                    CurrentAngle = (float)(Constant.DOUBLEPI) - Direction;


                // Within 0.05 rad the missile snaps onto the target line instead of turning, so it
                // does not overshoot and jitter around the target.
                if (!(AngleToTarget - 0.05 < CurrentAngle && AngleToTarget + 0.05 > CurrentAngle))
                {
                    if (AngleToTarget > CurrentAngle)
                    {
                        // Turn whichever way gives the shorter arc. Because the mapped angles run
                        // opposite to Direction, shrinking the mapped gap means subtracting from
                        // Direction.
                        if (AngleToTarget - CurrentAngle < ((float)(Constant.DOUBLEPI) - AngleToTarget + CurrentAngle))
                            Direction -= elapsed * Missile_Config.TurnSpeed;
                        else
                            Direction += elapsed * Missile_Config.TurnSpeed;
                    }
                    else
                    {
                        if (CurrentAngle - AngleToTarget < ((float)(Constant.DOUBLEPI) - CurrentAngle + AngleToTarget))
                            Direction += elapsed * Missile_Config.TurnSpeed;
                        else
                            Direction -= elapsed * Missile_Config.TurnSpeed;
                    }
                }
                else
                    Direction = DirToTarget;   
            }
                
            // keeps the direction of the missile above -pi so that the value
            // does not keep growing and lose accuracy
            while(Direction < -1 * (float)Math.PI)
            {
                // Only the lower bound is enforced. Each step adds a full turn, so the heading is
                // unchanged.
                Direction += (float)(Constant.DOUBLEPI);
            }

            // Velocity is the displacement for this frame, not per second: at Speed 600 and
            // elapsed 1/60 the missile moves 10 pixels.
            Velocity.X = (float)Math.Cos(Direction) * elapsed * Speed;
            Velocity.Y = (float)Math.Sin(Direction) * elapsed * Speed;

            Position += Velocity;

            m_BoundingCircle.Center = Position;
        }
    }
}
