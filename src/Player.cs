/*
 * Models one gamepad-driven ship: its stats and upgrades, per-frame input, movement inside the
 * screen, shield recharge, skill cooldowns, missile inventory, turrets and scoring counters. The
 * constructor pulls defaults from Player_Config and Store_Config through LoadSettings, builds the
 * turrets and collision circles, then calls Reset. LoadContent must run before any frame, because
 * ApplyPhysics and the collision offset read the loaded texture. Each frame, Update calls GetInput
 * first, so the movement, firing and skill flags it sets are then consumed by ApplyPhysics,
 * UpdateShield and the timer code. The two tactical-triangle input methods run on their own and
 * share the Back-button state with GetInput.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Audio;

namespace PaperCraft
{
    class Player
    {
        #region Fields

        // Player Texture
        Texture2D player_idle;
        /// <summary>
        /// Created in LoadContent, so it is null until that method has run.
        /// </summary>
        private ContentManager content;



        // Ship Colouring
        private Color bulletColor;
        /// <summary>
        /// Changing ShipColor through the property also overwrites bulletColor, so bullets take the
        /// ship's colour.
        /// </summary>
        private Color m_ShipColor;

        // Gamertag of the Player
        private string m_GamerTag;

        // Have to do this to get real time data for the back button
        private bool m_bBackButtonDownLastFrame = false;

        // Listing of the turrets the ship has ah the moment
        private List<Turret> m_Turrets = new List<Turret>();

        // The TacTriangle
        private bool m_bWantsToUseTacTriangle;
        /// <summary>
        /// Set true by GetInput while the left shoulder is held with the trigger released and the
        /// triangle not requested. It is cleared again by Reset and EndOfLevel.
        /// </summary>
        public bool UseTac;
        private Vector2 m_vTacMovement;
        private Vector2 m_vMiniTacMovement;
        /// <summary>
        /// The destination that m_TacAttributes is lerped toward in Update.
        /// SetDestinationAttributes replaces it, and SetInitialTacStats replaces it together with
        /// m_TacAttributes.
        /// </summary>
        private TacTriangleAttributes m_DestinationTacAttributes = new TacTriangleAttributes();
        /// <summary>
        /// The live attribute set. ApplyTacTriangleAttributes copies it into impulse, shield cap,
        /// fire rate, turret count and missile capacity.
        /// </summary>
        private TacTriangleAttributes m_TacAttributes = new TacTriangleAttributes();

        // Storyflow of the game
        private Level level;
        /// <summary>
        /// Written by the Health setter, Reset and OnKilled. Update stops right after the vibration
        /// decay while this is false.
        /// </summary>
        private bool isAlive;

        // Health/Shield properties
        private float m_fHealth;
        /// <summary>
        /// Recomputed as health divided by max health whenever Health is assigned. It is set to 1
        /// directly in the constructor.
        /// </summary>
        private float m_HealthPercentage;
        private int m_iMaxHealth;
        private float m_fShield;
        private int m_iMaxShield;
        private float m_nShieldPercentage;
        /// <summary>
        /// Raised from outside through PlayerHit and consumed by the next UpdateShield, which
        /// restarts the stabilize timer and clears the flag.
        /// </summary>
        private bool m_bPlayerHit;

        // Momentum
        private int m_nMomentum;
        /// <summary>
        /// Holds fractional momentum decay between frames. Update subtracts only its whole part
        /// from m_nMomentum.
        /// </summary>
        private float m_fTempMomentum;

        // Vibrate
        public float Vibrate;

        // Movement Vectors
        private Vector2 position;
        private Vector2 velocity;

        // Weapon Properties
        private float m_fFireRate;
        private bool m_bIsFiring;

        /// <summary>
        /// Only TurretConfig.Default gives turrets offsets in ConfigureTurrets. Any other value
        /// leaves the existing offsets untouched.
        /// </summary>
        private TurretConfig m_turretConfig;
        /// <summary>
        /// Starts from Player_Config.NumberOfTurrets and is later overwritten by the tactical
        /// triangle's turret count.
        /// </summary>
        private int m_iNumberOfTurrets;
        // Name subject to change
        // How long till the shield stops stablizing
        private float m_nRechargeSpeedFiring;
        // How long till the shield restarts
        private float m_nRechargeSpeedNormal;
        /// <summary>
        /// Set to 0.15 seconds on any frame with bullets fired. While it is above zero, the shield
        /// refills at the firing rate instead of the normal rate.
        /// </summary>
        private float m_nRechargeTimer;
        /// <summary>
        /// Counts down after a hit. The shield does not refill at all until it reaches exactly
        /// zero.
        /// </summary>
        private float m_nStabilizeTimer;
        private float m_nBulletSpeed;
        private int m_nBulletDamage;

        // Ship Upgrades
        // Cargo Bay
        private int m_nCargo;
        // Fuel
        private float m_nFuel;
        private float m_nBoosterJet;

        // Limits
        private int m_nCargoLimit;
        private int m_nFuelLimit;

        /// <summary>
        /// This and the upgrade fields below start at level 0 of the matching Store_Config table in
        /// the constructor.
        /// </summary>
        private float m_nPowerMagnet;
        private float m_nPowerMagnetStrength;
        private float m_nReactor;
        private float m_nTacticalComputer;
        /// <summary>
        /// Index of the current TacticalComputer value in Store_Config.TacticalComputerLevel. Each
        /// step lowers every skill's momentum cost by TacComputerReduces.
        /// </summary>
        private int m_nTacLevel;
        private float m_nImpulse;
        private float m_nBeamCannon;
        // Skills
        // Beam Cannon
        public float CannonTimeRemaining = 0;
        /// <summary>
        /// Skill cooldowns count as ready only when they equal their configured maximum exactly.
        /// Activation drops them to zero, and Update climbs them back by elapsed seconds.
        /// </summary>
        public float beamCannonCoolDown = Skill_Config.BeamCannonCooldown;
        public bool FireCannon = false;
        public float NextCannonCheck = 0;
        public float CannonBaseLine = 0;
        public float BeamCannonPosition = 0f;
        /// <summary>
        /// One-frame pulse: GetInput clears it at the start of every frame and sets it only on the
        /// frame the beam cannon is bought.
        /// </summary>
        public bool CannonActivated = false;

        // Crazy88
        private float m_nCrazy88;
        /// <summary>
        /// Set to the Crazy88 upgrade level, truncated to an int, when the skill is activated.
        /// </summary>
        public int MissileWaves = 0;
        public float crazy88CoolDown = Skill_Config.Crazy88Cooldown;
        /// <summary>
        /// Advanced by Update only while below the configured delay, and clamped at it. Lowering it
        /// from outside starts the wait again.
        /// </summary>
        private float missileCurrentTime = Skill_Config.DelayBetweenCrazy88Missiles;
        public bool FireWave = false;
        public bool Crazy88Activated = false;

        // MOAB
        private float m_nMOAB;
        public float BombCooldown = Skill_Config.BombCooldown;
        public bool FireBomb = false;
        /// <summary>
        /// Grows and shrinks by elapsed seconds and is compared with Skill_Config.TimeToMaxRadius,
        /// so it counts time rather than distance.
        /// </summary>
        public float curRadius = 0;
        public float timeAtMaxRadius = 0;
        public float bombAngle = 0;
        /// <summary>
        /// Direction of curRadius: 1 while the bomb expands and -1 while it collapses.
        /// </summary>
        public short dir = 0;

        // TechPoints
        private int m_nTechPoints = 10;
        private int m_nMissionTechPoints;
        private int m_nTechPointCost;

        // Player ID
        private PlayerIndex m_Index;

        // Movement
        private const float MoveStickScale = 1f;
        private const Buttons JumpButton = Buttons.A;
        /// <summary>
        /// Replaced by Player_Config.MovementSpeed in LoadSettings. It is the base that SetImpulse
        /// adds the triangle's impulse to.
        /// </summary>
        private float MovementSpeed = 16000f;
        private Vector2 m_vFiringDirection;

        // Map Speed
        private float m_fMapMovementSpeed = 4f;

        // Missile Properties and calcaulations
        public bool CheckForMissileIntersection;
        /// <summary>
        /// Set while the left trigger is held and the right stick is aimed. GetInput copies it into
        /// FiringMissileOld before reading new input.
        /// </summary>
        public bool FiringMissile;
        /// <summary>
        /// Previous frame's FiringMissile, used by FireMissiles to detect the moment of release.
        /// </summary>
        public bool FiringMissileOld;

        /// <summary>
        /// Playing missile reload sound if true
        /// </summary>
        public bool PlayMissileReloadSound;

        /// <summary>
        /// Missiles available to use
        /// </summary>
        public int AvailableMissiles;

        /// <summary>
        /// Double tap left trigger to prevent key-mashing to fire multiple missiles
        /// </summary>
        public float MissileTimer;

        /// <summary>
        /// Energy needed to fire missile
        /// </summary>
        public float Energy = 200;

        /// <summary>
        /// Max missiles
        /// </summary>
        private int m_iMaxMissiles = 4;

        /// <summary>
        /// Time to recharge 1 missile
        /// </summary>
        public float MissileRecharge = Player_Config.MissileRechargeRate;
        /// <summary>
        /// Timer to add +1 missile
        /// </summary>
        public float MissileRechargeTimer;
        /// <summary>
        /// Time between form missile 
        /// </summary>
        public float DelayPerMissile = Player_Config.MissileDelay;
        /// <summary>
        /// Delay for missile queue check
        /// </summary>
        public float DelayPerCheck = Player_Config.MissileCheckRate;
        /// <summary>
        /// Missile que to be created
        /// </summary>
        public List<Missile> MissileQueue = new List<Missile>();

        // Point Information for this current level
        public int ShotsFired = 0;
        /// <summary>
        /// Per-mission counters. ResetStats folds ShotsFired and ShotsHit into the totals and
        /// clears the per-mission values.
        /// </summary>
        public int MissilesFired = 0;
        public int ShotsHit = 0;
        public int MissilesHit = 0;
        public int DamageTaken = 0;
        public int DamageDealt = 0;
        public int EnemiesKilled = 0;
        public int MissionScore = 0;

        // Player's total points for current game
        public int TotalShotsFired = 0;
        public int TotalMissilesFired = 0;
        public int TotalShotsHit = 0;
        public int TotalMissilesHit = 0;
        public int TotalDamageTaken = 0;
        public int TotalDamageDealt = 0;
        public int TotalEnemiesKilled = 0;
        public int TotalDeaths = 0;
        public long Score = 0;

        /// <summary>
        /// True only on frames where UpdateShield finds the shield at exactly zero and starts
        /// refilling it.
        /// </summary>
        public bool Recharging = false;
        public int ID;
        /// <summary>
        /// Raw dead-zoned stick values for the current frame. They are read by ApplyPhysics, then
        /// published to MovementX/MovementY and cleared at the end of Update.
        /// </summary>
        private float m_hMovement;
        private float m_fMovementY;
        public float MovementX;
        public float MovementY;

        // bool for killing and spawning new enemies
        public bool PreviouslyPressedA;
        public bool PreviouslyPressedB;
        public bool PreviouslyPressedX;
        public bool PreviouslyPressedY;
        public bool PreviouslyPressedStart;

        /// <summary>
        /// Half the texture's width and height, set in LoadContent. Adding it to Position gives the
        /// sprite centre that the collision circles follow.
        /// </summary>
        private Vector2 m_Offset;

        public bool PreviouslyUseSkill;

        /// <summary>
        /// Centre is moved in ApplyPhysics each frame.
        /// </summary>
        Circle m_cPrimaryCD;
        /// <summary>
        /// Positions are refreshed only when SecondaryCD is read.
        /// </summary>
        List<Circle> m_cSecondaryCD;
        #endregion

        #region Properties

        public ContentManager Content
        {
            get { return content; }
        }

        public Color BulletColor
        {
            get { return bulletColor; }
        }

        public Color ShipColor
        {
            get { return m_ShipColor; }
            set
            {
                m_ShipColor = value;
                bulletColor = m_ShipColor;
            }
        }

        public string GamerTag
        {
            get { return m_GamerTag; }
            set { m_GamerTag = value; }
        }

        public List<Turret> Turrets
        {
            get { return m_Turrets; }
        }

        public int Width
        {
            get { return player_idle.Height; }
        }

        public int Height
        {
            get { return player_idle.Height; }
        }

        public bool bWantsToUseTacTriangle
        {
            get { return m_bWantsToUseTacTriangle; }
        }

        public Vector2 TacThumbstickInput
        {
            get { return m_vTacMovement; }
        }

        public Vector2 MiniTacThumbstickInput
        {
            get { return m_vMiniTacMovement; }
        }

        public TacTriangleAttributes TacAttributes
        {
            get { return m_TacAttributes; }
        }

        public int Health
        {
            get { return (int)m_fHealth; }
            // Assigning health also recomputes the percentage and the alive flag. Zero or less
            // marks the player dead, and anything above revives it.
            set
            {
                m_fHealth = value;
                m_HealthPercentage = m_fHealth / m_iMaxHealth;

                if (m_fHealth <= 0)
                {
                    isAlive = false;
                }
                else
                {
                    isAlive = true;
                }
            }
        }

        public float HealthPercentage
        {
            get { return m_HealthPercentage; }
        }

        public int MaxHealth
        {
            get { return m_iMaxHealth; }
            set { m_iMaxHealth = value; }
        }

        public int Shield
        {
            get { return (int)m_fShield; }
            // Unlike Health, this setter does not clamp to MaxShield.
            set 
            { 
                m_fShield = value;
                m_nShieldPercentage = m_fShield / m_iMaxShield;
            }
        }

        public int MaxShield
        {
            get { return m_iMaxShield; }
            set { m_iMaxShield = value; }
        }

        public float ShieldPercentage
        {
            get { return m_nShieldPercentage; }
        }

        public bool PlayerHit
        {
            set { m_bPlayerHit = value; }
        }

        public int Momentum
        {
            get { return m_nMomentum; }
            // Clamps negative values to zero. GetInput subtracts skill costs from the field
            // directly, after checking that Momentum covers the cost.
            set
            {
                m_nMomentum = value;
                if (m_nMomentum < 0)
                {
                    m_nMomentum = 0;
                }
            }
        }

        public float FireRate
        {
            get { return m_fFireRate; }
            set { m_fFireRate = value; }
        }

        public float BulletSpeed
        {
            get { return m_nBulletSpeed; }
        }

        public int BulletDamage
        {
            get { return m_nBulletDamage; }
        }
      
        public Level Level
        {
            get { return level; }
        }

        public bool IsAlive
        {
            get { return isAlive; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public int Cargo
        {
            get { return m_nCargo; }
            set { m_nCargo = value; }
        }

        public float Fuel
        {
            get { return m_nFuel; }
        }

        public float BoosterJet
        {
            get { return m_nBoosterJet; }
            set { m_nBoosterJet = value; }
        }

        public int CargoLimit
        {
            get { return m_nCargoLimit; }
            set { m_nCargoLimit = value; }
        }

        public int FuelLimit
        {
            get { return m_nFuelLimit; }
            set { m_nFuelLimit = value; }
        }

        public float PowerMagnet
        {
            get { return m_nPowerMagnet; }
            set { m_nPowerMagnet = value; }
        }

        public float PowerMagnetStrength
        {
            get { return m_nPowerMagnetStrength; }
            set { m_nPowerMagnetStrength = value; }
        }

        public float Reactor
        {
            get { return m_nReactor; }
            set { m_nReactor = value; }
        }

        public float TacticalComputer
        {
            get { return m_nTacticalComputer; }
            set 
            { 
                m_nTacticalComputer = value;
                // Looks for an exact float match in the level table and stores its index. If
                // nothing matches, m_nTacLevel keeps its previous value.
                for (int i = 0; i < Store_Config.TacticalComputerLevel.Length; i++)
                {
                    if (Store_Config.TacticalComputerLevel[i] == m_nTacticalComputer)
                    {
                        m_nTacLevel = i;
                        break;
                    }
                }
            }
        }

        public int TacLevel
        {
            get { return m_nTacLevel; }
        }

        public float Impulse
        {
            get { return m_nImpulse; }
            set { m_nImpulse = value; }
        }
        // Skills
        // Beam Cannon set-based
        public float BeamCannon
        {
            get { return m_nBeamCannon; }
            set
            {
                m_nBeamCannon = value;
                // A higher cannon level gives a shorter check baseline. For example, a
                // CheckBaseline of 2 with level 4 gives 0.5.
                CannonBaseLine = Skill_Config.CheckBaseline / m_nBeamCannon;
            }
        }

        // Crazy88 set-based
        public float Crazy88
        {
            get { return m_nCrazy88; }
            set { m_nCrazy88 = value; }
        }

        public float MissileCurrentTime
        {
            get { return missileCurrentTime; }
            set { missileCurrentTime = value; }
        }

        // MOAB set-based
        public float MOAB
        {
            get { return m_nMOAB; }
            set { m_nMOAB = value; }
        }

        public int TechPoints
        {
            get { return m_nTechPoints; }
            set { m_nTechPoints = value; }
        }

        public int MissionTechPoints
        {
            get { return m_nMissionTechPoints; }
            set { m_nMissionTechPoints = value; }
        }

        public int TechPointCost
        {
            get { return m_nTechPointCost; }
            set { m_nTechPointCost = value; }
        }

        // Player ID required to determine the XBox Controller
        // Else all players will be using Playerindex.One (ie single player Xbox Controller)
        public PlayerIndex Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public Vector2 FiringDirection
        {
            get { return m_vFiringDirection; }
            set { m_vFiringDirection = value; }
        }

        public float MapMovementSpeed
        {
            get { return m_fMapMovementSpeed; }
        }

        /// <summary>
        /// True if the Player is firing a missile
        /// </summary>
        public bool FireMissiles
        {
            // True for one frame only: FiringMissileOld is true from last frame and FiringMissile
            // is now false. That is the frame the trigger or aim is released after a missile aim.
            get { return !FiringMissile && FiringMissileOld; }
        }

        /// <summary>
        /// Missile inventory capacity
        /// </summary>
        public int MissileCapacity
        {
            get { return m_iMaxMissiles; }
        }

        public Circle PrimaryCD
        {
            get { return m_cPrimaryCD; }
        }

        public List<Circle> SecondaryCD
        {
            get 
            {
                // Moves every secondary circle to the sprite centre each time the list is read, so
                // callers always get current positions.
                foreach (Circle circle in m_cSecondaryCD)
                {
                    circle.Update(Position + m_Offset);
                }
                return m_cSecondaryCD;
            }
        }
        #endregion

        /// <summary>
        /// Player class
        /// </summary>
        /// <param name="index">Player Index (Which controller number)</param>
        /// 
        public Player(PlayerIndex index)
        {
            
            // Set up the player's initial stats
            LoadSettings();

            // Set up the player's artificial default ID
            // Since they are not in the game yet
            ID = -1;

            // Default is the only layout ConfigureTurrets acts on.
            m_turretConfig = TurretConfig.Default;

            m_nRechargeTimer = 0;

            m_bPlayerHit = false;

            // Each player has their own 
            m_Index = index;
         
            // Movement Vector
            m_vFiringDirection = Vector2.Zero;

            // Both percentages start full. Reset recomputes health through the Health setter, but
            // shield is recomputed only through the Shield setter.
            m_HealthPercentage = 1;
            m_nShieldPercentage = 1;

            UseTac = false;
            MovementX = 0;
            MovementY = 0;
            PreviouslyUseSkill = false;
            // True here so a button held during creation is not read as a fresh press.
            PreviouslyPressedA = true;
            PreviouslyPressedB = true;
            PreviouslyPressedX = true;
            PreviouslyPressedY = true;
            PreviouslyPressedStart = true;

            // Every upgrade starts at entry 0 of its Store_Config table.
            m_nCargoLimit = Store_Config.CargoBayLevel[0];
            m_nFuelLimit = Store_Config.FuelTankLevel[0];
            m_nBoosterJet = Store_Config.BoosterJetLevel[0];
            m_nReactor = Store_Config.ReactorLevel[0];
            m_nTacticalComputer = Store_Config.TacticalComputerLevel[0];
            m_nPowerMagnet = Store_Config.PowerUpMagnetLevel[0];
            m_nPowerMagnetStrength = Store_Config.PowerUpMagnetStrength[0];
            m_nMOAB = Store_Config.BigBombLevel[0];
            m_nCrazy88 = Store_Config.Crazy88Level[0];
            m_nBeamCannon = Store_Config.BeamCannonLevel[0];
            m_nTechPointCost = Store_Config.TechPointLevel[0];

            // Each circle is built at the origin with its own fixed values. Its centre is placed
            // later from Position plus m_Offset.
            m_cPrimaryCD = new Circle(Vector2.Zero, 36.75f, new Vector2(0.75f, 2.25f));
            m_cSecondaryCD = new List<Circle>()
            {
                new Circle(Vector2.Zero, 4.40625f, new Vector2(0.28125f, -18.84375f)),
                new Circle(Vector2.Zero, 10.5f, new Vector2(0, -3.75f)),
                new Circle(Vector2.Zero, 11.71875f, new Vector2(-11.53125f, 10.40625f)),
                new Circle(Vector2.Zero, 11.0625f, new Vector2(11.0625f, 10.3125f)),
                new Circle(Vector2.Zero, 4.40625f, new Vector2(-25.5f, 16.5f)),
                new Circle(Vector2.Zero, 4.5f, new Vector2(25.21875f, 16.21875f)),
                new Circle(Vector2.Zero, 10.03125f, new Vector2(0.65625f, 21.84375f)),
                new Circle(Vector2.Zero, 5.0625f, new Vector2(-12.28125f, 29.0625f)),
                new Circle(Vector2.Zero, 4.96875f, new Vector2(12.1875f, 28.96875f))
            };

            // Setting Information for Player:
            m_nFuel = m_nFuelLimit;
            m_nMomentum = 0;
            m_fTempMomentum = 0;
            m_nTechPoints = 0;
            // Impulse starts at the base MovementSpeed. SetImpulse later adds the triangle's
            // impulse on top.
            m_nImpulse = MovementSpeed;
            m_nMissionTechPoints = 0;
            MissileWaves = 0;
            crazy88CoolDown = Skill_Config.Crazy88Cooldown;
            missileCurrentTime = Skill_Config.DelayBetweenCrazy88Missiles;
            FireWave = false;
            Crazy88Activated = false;
            CannonTimeRemaining = 0;
            beamCannonCoolDown = Skill_Config.BeamCannonCooldown;
            BeamCannonPosition = 0;
            FireCannon = false;
            CannonActivated = false;
            BombCooldown = Skill_Config.BombCooldown;
            curRadius = 0;
            FireBomb = false;
            bombAngle = 0;

            // The first turret added is built from position only; each later one uses the fire
            // rate and turret config. With a count of 3, the list holds the starter plus two
            // configured turrets. With 0, it stays empty.
            Turret starterTurret = new Turret(position);

            for(int i = 0; i < m_iNumberOfTurrets; i++)
            {
                m_Turrets.Add(starterTurret);
                starterTurret = new Turret(position, m_fFireRate, m_turretConfig);
            }

            // Assigns angular offsets to the turrets just added.
            ConfigureTurrets();

            
            // Passes the position field, which nothing in the constructor has assigned yet, so the
            // player starts at its default vector.
            Reset(position);
            
        }

        public void SetLevelInfo(Level level)
        {

            // Only stored here; nothing else in the class reads it except the Level property.
            this.level = level;
        }

        // set up the player immediately on game start 
        private void LoadSettings()
        {
            // Copies Player_Config defaults into the ship's stats. The constructor calls it before
            // anything that depends on those stats.
            m_fFireRate = Player_Config.FireRate;
            m_iNumberOfTurrets = Player_Config.NumberOfTurrets;
            bulletColor = new Color(Player_Config.rValueBullet, Player_Config.gValueBullet, Player_Config.bValueBullet);
            m_ShipColor = Color.Cornsilk;
            m_nBulletSpeed = Player_Config.BulletSpeed;
            m_nBulletDamage = Player_Config.BulletDamage;
            m_iMaxHealth = Player_Config.StartHealth;
            m_iMaxShield = Player_Config.StartShield;
            m_nRechargeSpeedFiring = Player_Config.RechargeSpeedFiring;
            m_nRechargeSpeedNormal = Player_Config.RechargeSpeedNormal;
            MovementSpeed = Player_Config.MovementSpeed;
        }


        public void LoadContent(IServiceProvider services)
        {
            // Load textures
            content = new ContentManager(services, "Content");
            player_idle = Content.Load<Texture2D>(Player_Config.Idle2D);
            // Integer halves of the texture size. A 64x48 texture, for example, gives an offset of
            // (32, 24).
            m_Offset = new Vector2(player_idle.Width / 2, player_idle.Height / 2);
        }


        public void Reset(Vector2 position)
        {
            // Restores per-life state for a respawn. Health and Shield go through their setters,
            // so the alive flag and both percentages are recomputed. Career totals are left alone.
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            Health = MaxHealth;
            Shield = MaxShield;
            m_nMomentum = 0;
            m_fTempMomentum = 0;
            Vibrate = 0;

            UseTac = false;

            PreviouslyUseSkill = false;

            ShotsFired = 0;
            MissilesFired = 0;
            ShotsHit = 0;
            MissilesHit = 0;

            MovementX = 0;
            MovementY = 0;

            // Skill timers return to their ready values so a new life starts with every skill
            // available.
            MissileWaves = 0;
            crazy88CoolDown = Skill_Config.Crazy88Cooldown;
            missileCurrentTime = Skill_Config.DelayBetweenCrazy88Missiles;
            FireWave = false;
            CannonTimeRemaining = 0;
            beamCannonCoolDown = Skill_Config.BeamCannonCooldown;
            BeamCannonPosition = 0;
            FireCannon = false;
            BombCooldown = Skill_Config.BombCooldown;
            FireBomb = false;
            curRadius = 0;
        }

        public void EndOfLevel()
        {
            // Clears skill timers and flags between levels, and on death through OnKilled. Unlike
            // Reset, it leaves health, position and momentum alone.
            MissileWaves = 0;
            crazy88CoolDown = Skill_Config.Crazy88Cooldown;
            missileCurrentTime = Skill_Config.DelayBetweenCrazy88Missiles;
            FireWave = false;
            Crazy88Activated = false;
            CannonTimeRemaining = 0;
            beamCannonCoolDown = Skill_Config.BeamCannonCooldown;
            BeamCannonPosition = 0;
            FireCannon = false;
            BombCooldown = Skill_Config.BombCooldown;
            FireBomb = false;
            curRadius = 0;

            UseTac = false;
            // Stops UpdateShield from treating the ship as firing on the next frame.
            m_bIsFiring = false;
        }
        
        /// <summary>
        /// What happens when the player is checked when nothing is thread-locked.
        /// </summary>
        /// <param name="gameTime">Gametime</param>
        /// will be false for player 1.
        public void Update(GameTime gameTime, bool IgnoreSkills)
        {
            // Skill Cooldowns
            if (PreviouslyUseSkill && !IgnoreSkills)
            {
                // Drops each cooldown one whole unit below its maximum. Any value below the cap is
                // then climbed back by elapsed seconds further down, so the skill is unavailable
                // until that happens.
                crazy88CoolDown--;
                BombCooldown--;
                beamCannonCoolDown--;
            }

            // Frame time in seconds, used by every timer below.
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (Vibrate != 0)
            {
                // Vibration is a remaining time in seconds and decays even while the player is
                // dead.
                Vibrate -= dt;
                if (Vibrate < 0)
                {
                    Vibrate = 0;
                }
            }

            // Stops movement and firing if the Player is dead
            if (!isAlive)
            {
                // A dead player gets no input, movement, shield, cooldown, missile recharge,
                // turret or momentum update, so those all pause until revived.
                return;
            }

            GetInput(gameTime, IgnoreSkills);
            
            // Keeps interpolating toward the destination while the two differ or the current set
            // is not at its maximum, and reapplies the derived stats each step.
            if (!(m_TacAttributes.Equals(m_DestinationTacAttributes)) || (!m_TacAttributes.SetToMax))
            {
                m_TacAttributes.LerpToAttributes(m_DestinationTacAttributes, dt, TacticalComputer);
                ApplyTacTriangleAttributes();
            }


            // Relies on the stick values GetInput just stored. UpdateShield likewise relies on the
            // m_bIsFiring flag set there this frame.
            ApplyPhysics(gameTime);
            UpdateShield(gameTime);
            
            // Call or increment the necessary times for skill powerups.
            if (missileCurrentTime != Skill_Config.DelayBetweenCrazy88Missiles)
            {
                // Timer pattern shared by the blocks below: count up by dt while below the cap,
                // then clamp to the cap exactly so the equality checks in GetInput see it as
                // ready. For example, a 5-second cap reset to 0 reads ready after 5 seconds of
                // frames.
                missileCurrentTime += dt;
                if (missileCurrentTime > Skill_Config.DelayBetweenCrazy88Missiles)
                {
                    missileCurrentTime = Skill_Config.DelayBetweenCrazy88Missiles;
                }
            }
            if (DelayPerMissile != Player_Config.MissileDelay)
            {
                DelayPerMissile += dt;
                if (DelayPerMissile > Player_Config.MissileDelay)
                {
                    DelayPerMissile = Player_Config.MissileDelay;
                }
            }
            if (crazy88CoolDown != Skill_Config.Crazy88Cooldown)
            {
                crazy88CoolDown += dt;
                if (crazy88CoolDown > Skill_Config.Crazy88Cooldown)
                {
                    crazy88CoolDown = Skill_Config.Crazy88Cooldown;
                }
            }
            if (beamCannonCoolDown != Skill_Config.BeamCannonCooldown)
            {
                beamCannonCoolDown += dt;
                if (beamCannonCoolDown > Skill_Config.BeamCannonCooldown)
                {
                    beamCannonCoolDown = Skill_Config.BeamCannonCooldown;
                }
            }
            // Runs only once the cannon upgrade is owned. NextCannonCheck climbs to CannonBaseLine
            // and is clamped there.
            if (BeamCannon > 0 && NextCannonCheck != CannonBaseLine)
            {
                NextCannonCheck += dt;
                if (NextCannonCheck > CannonBaseLine)
                {
                    NextCannonCheck = CannonBaseLine;
                }
            }
            if (BombCooldown != Skill_Config.BombCooldown)
            {
                BombCooldown += dt;
                if (BombCooldown > Skill_Config.BombCooldown)
                {
                    BombCooldown = Skill_Config.BombCooldown;
                }
            }
            if (FireBomb)
            {
                // The bomb spins at spinrate per second for as long as it is active.
                bombAngle += dt * Skill_Config.spinrate;
                if (curRadius == Skill_Config.TimeToMaxRadius)
                {
                    // Once curRadius has been clamped to exactly the maximum, time is spent
                    // holding there until HoldAtMaxRadius has passed.
                    timeAtMaxRadius += dt;
                    if (timeAtMaxRadius >= Skill_Config.HoldAtMaxRadius)
                    {
                        // The first shrink step takes curRadius below the maximum, so later frames
                        // go through the else branch and keep shrinking.
                        dir = -1;
                        curRadius += dt * dir;
                    }
                }
                else
                {
                    // dir is 1 from activation. Reaching the maximum clamps the value and restarts
                    // the hold timer, and dropping below zero ends the bomb.
                    curRadius += dt * dir;
                    if (curRadius >= Skill_Config.TimeToMaxRadius)
                    {
                        curRadius = Skill_Config.TimeToMaxRadius;
                        timeAtMaxRadius = 0;
                    }
                    else if (curRadius < 0)
                    {
                        FireBomb = false;
                        curRadius = 0;
                    }
                }
            }

            // If missiles are recharging
            MissileRecharge = Player_Config.MissileRechargeRate / m_iMaxMissiles;
            // Refills only while queued plus available missiles are below capacity. Each missile
            // takes MissileRechargeRate divided by capacity seconds; for example, a rate of 8 with
            // capacity 4 gives 2 seconds. The reload sound flag is true only on the frame a
            // missile is added.
            if (MissileQueue.Count + AvailableMissiles < m_iMaxMissiles)
            {
                MissileRechargeTimer -= dt;
                if (MissileRechargeTimer <= 0)
                {
                    AvailableMissiles++;
                    MissileRechargeTimer = MissileRecharge;
                    PlayMissileReloadSound = true;
                }
                else
                {
                    PlayMissileReloadSound = false;
                }
            }
            else
            {
                PlayMissileReloadSound = false;
            }


            // Maintain MissileQueue
            for (int i = 0; i < MissileQueue.Count; i++)
            {
                // A queued missile whose target has died is removed and refunded. The i-- keeps
                // the loop from skipping the element that shifts into this slot.
                MissileQueue[i].Update(dt);
                if (MissileQueue[i].EnemyTarget.Dead)
                {
                    MissileQueue.RemoveAt(i--);
                    AvailableMissiles++;
                }
            }

            foreach (Turret turret in m_Turrets)
            {
                // Turrets count down their own shot timers here. GetInput checks them through
                // FireShot.
                turret.Update(gameTime);
            }

            // Momentum System to reward player for constant firing
            m_fTempMomentum += (float)Math.Pow(Player_Config.MomentumDrain, m_nMomentum) * dt / Player_Config.MomentumDivisor * m_nMomentum;
            if (m_fTempMomentum > 1)
            {
                m_nMomentum -= (int)Math.Floor(m_fTempMomentum);
                m_fTempMomentum -= (float)Math.Floor(m_fTempMomentum);
                if (m_nMomentum < 0)
                {
                    m_nMomentum = 0;
                }
            }
            // Publishes this frame's movement for outside readers, then clears the raw values so a
            // frame without input moves nothing.
            MovementX = m_hMovement;
            MovementY = m_fMovementY;
            m_hMovement = 0;
            m_fMovementY = 0;
        }

        /// <summary>
        /// Updates the Joystick movement.
        /// </summary>
        /// <param name="gamePadState">Player movement inputs.</param>
        private void UpdateThumbsticks(GamePadState gamePadState)
        {
            // Each axis has a 0.3 dead zone, so 0.25 becomes 0. Y is negated because the stick
            // reports up as positive while screen Y grows downward.
            m_hMovement = (gamePadState.ThumbSticks.Left.X * MoveStickScale);
            m_fMovementY = (-1.0f * gamePadState.ThumbSticks.Left.Y * MoveStickScale);
            if (Math.Abs(m_hMovement) < 0.3f)
            {
                m_hMovement = 0f;
            }
            if (Math.Abs(m_fMovementY) < 0.3f)
            {
                m_fMovementY = 0f;
            }
        }

        /// <summary>
        /// Receives input from the GamePad and Keyboard.
        /// </summary>
        /// <param name="IgnoreSkills">
        /// When true, skill buttons are not checked.
        /// </param>
        private void GetInput(GameTime gameTime, bool IgnoreSkills)
        {
            // Get and update joystick movement.
            GamePadState gamePadState = GamePad.GetState(Index);
            UpdateThumbsticks(gamePadState);
            // Pressing Back only raises the request. The tactical input methods lower it when Back
            // is released.
            if (gamePadState.IsButtonDown(Buttons.Back))
            {
                m_bWantsToUseTacTriangle = true;
            }
            
            // Reset Bullet Firing.
            m_bIsFiring = false;
            // The activation flags and m_bIsFiring are cleared every frame, so they are true only
            // on the frame something happens.
            Crazy88Activated = false;
            CannonActivated = false;

            // Save previous gamepad/keyboard values.
            FiringMissileOld = FiringMissile;

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // MissileTimer is a countdown in seconds, floored at zero below, that spaces missile
            // checks while the trigger is held.
            MissileTimer -= dt;

            // Adjust MissileTimer to be non-negative.
            if (MissileTimer < 0)
            {
                MissileTimer = 0;
            }
           
            // Check for skill usages
            if (!IgnoreSkills)
            {

                // Needs a fresh Y press, a full cooldown, the cannon upgrade, and momentum of at
                // least the cost minus the tactical discount. For example, a cost of 50 with a
                // discount of 5 at tac level 2 needs and spends 40. Beam time is added to any that
                // remains.
                if (gamePadState.Buttons.Y == ButtonState.Pressed && beamCannonCoolDown == Skill_Config.BeamCannonCooldown && Momentum >= Skill_Config.BeamCannonCost - m_nTacLevel * Skill_Config.TacComputerReduces && m_nBeamCannon > 0 && !PreviouslyPressedY)
                {
                    CannonTimeRemaining += Skill_Config.BeamCannonTime;
                    m_nMomentum -= Skill_Config.BeamCannonCost - m_nTacLevel * Skill_Config.TacComputerReduces;
                    beamCannonCoolDown = 0;
                    CannonActivated = true;

                }
                // Same checks on B. The bomb starts expanding from radius zero with angle zero.
                if (gamePadState.Buttons.B == ButtonState.Pressed && BombCooldown == Skill_Config.BombCooldown && Momentum >= Skill_Config.BombCost - m_nTacLevel * Skill_Config.TacComputerReduces && m_nMOAB > 0 && !PreviouslyPressedB)
                {
                    m_nMomentum -= Skill_Config.BombCost - m_nTacLevel * Skill_Config.TacComputerReduces;
                    BombCooldown = 0;
                    FireBomb = true;
                    curRadius = 0;
                    bombAngle = 0;
                    dir = 1;
                }
                // Same checks on X. Crazy88 queues as many missile waves as its upgrade level.
                if (gamePadState.Buttons.X == ButtonState.Pressed && crazy88CoolDown == Skill_Config.Crazy88Cooldown && Momentum >= Skill_Config.Crazy88Cost - m_nTacLevel * Skill_Config.TacComputerReduces && m_nCrazy88 > 0 && !PreviouslyPressedX)
                {
                    MissileWaves = (int)m_nCrazy88;
                    FireWave = true;
                    crazy88CoolDown = 0;
                    m_nMomentum -= Skill_Config.Crazy88Cost - m_nTacLevel * Skill_Config.TacComputerReduces;
                    Crazy88Activated = true;
                }
            }

            // Cleared every frame, and set below at most once per DelayPerCheck.
            CheckForMissileIntersection = false;

            // See if player is firing a missile or a bullet.
            if (gamePadState.Triggers.Left >= 0.5)
            {
                // If the player is firing a missile and the turret is aiming somewhere
                if (gamePadState.ThumbSticks.Right.X > 0.5 || gamePadState.ThumbSticks.Right.X < -0.5 || gamePadState.ThumbSticks.Right.Y > 0.5 || gamePadState.ThumbSticks.Right.Y < -0.5)
                {
                    // Set player is firing missile so on the next update we are able to see when they stop firing
                    FiringMissile = true;
                    
                    // Set firing direction from right thumbstick.
                    m_vFiringDirection.X = gamePadState.ThumbSticks.Right.X;
                    m_vFiringDirection.Y = -1.0f * gamePadState.ThumbSticks.Right.Y;

                    // Start timer so missile checks only happen once per delay.
                    if (MissileTimer <= 0 && AvailableMissiles > 0)
                    {
                        // Requests a missile target check only when the spacing timer has run out
                        // and a missile is in stock. The timer then restarts at DelayPerCheck.
                        CheckForMissileIntersection = true;
                        MissileTimer = DelayPerCheck;
                    }
                }
                // Each branch that finishes records A, B, X and Y, so the skill checks next frame
                // can require a new press.
                PreviouslyPressedA = gamePadState.Buttons.A == ButtonState.Pressed;
                PreviouslyPressedB = gamePadState.Buttons.B == ButtonState.Pressed;
                PreviouslyPressedX = gamePadState.Buttons.X == ButtonState.Pressed;
                PreviouslyPressedY = gamePadState.Buttons.Y == ButtonState.Pressed;
            }
            else
            {
                // Letting go of the trigger clears missile aim, which FireMissiles reads on the
                // next frame as a release.
                FiringMissile = false;
                // Holding the left shoulder opens the tactical mode unless Back has already
                // requested the triangle. The early return skips cannon and bullet firing for that
                // frame.
                if (!m_bWantsToUseTacTriangle)
                {
                    if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        UseTac = true;
                        PreviouslyPressedA = gamePadState.Buttons.A == ButtonState.Pressed;
                        PreviouslyPressedB = gamePadState.Buttons.B == ButtonState.Pressed;
                        PreviouslyPressedX = gamePadState.Buttons.X == ButtonState.Pressed;
                        PreviouslyPressedY = gamePadState.Buttons.Y == ButtonState.Pressed;
                        return;
                    }
                    else
                    {
                        UseTac = false;
                    }
                }
                // While beam time remains, aiming fires the cannon instead of bullets. Beam time
                // drains only while the stick is aimed.
                if (CannonTimeRemaining > 0)
                {
                    if (gamePadState.ThumbSticks.Right.X > 0.5 || gamePadState.ThumbSticks.Right.X < -0.5 || gamePadState.ThumbSticks.Right.Y > 0.5 || gamePadState.ThumbSticks.Right.Y < -0.5)
                    {
                        // Set firing direction.
                        m_vFiringDirection.X = gamePadState.ThumbSticks.Right.X;
                        m_vFiringDirection.Y = -1.0f * gamePadState.ThumbSticks.Right.Y;

                        BeamCannonPosition += dt * Skill_Config.CannonSpeed;
                        // Wraps the scrolling beam position by the texture width; for example, a
                        // width of 256 turns 260 into 4.
                        if (BeamCannonPosition > Skill_Config.CannonTextureWidth)
                        {
                            BeamCannonPosition -= Skill_Config.CannonTextureWidth;
                        }
                        CannonTimeRemaining -= dt;
                        if (CannonTimeRemaining < 0)
                        {
                            // Once beam time is used up, the remaining time is clamped to zero, so
                            // the next frame falls through to normal bullet firing.
                            FireCannon = false;
                            CannonTimeRemaining = 0;
                        }
                        else
                        {
                            FireCannon = true;
                        }
                    }
                    else
                    {
                        FireCannon = false;
                    }
                    PreviouslyPressedA = gamePadState.Buttons.A == ButtonState.Pressed;
                    PreviouslyPressedB = gamePadState.Buttons.B == ButtonState.Pressed;
                    PreviouslyPressedX = gamePadState.Buttons.X == ButtonState.Pressed;
                    PreviouslyPressedY = gamePadState.Buttons.Y == ButtonState.Pressed;
                }
                else
                {
                    // Check to see where we are firing and do so if we can
                    if (gamePadState.ThumbSticks.Right.X > 0.5 || gamePadState.ThumbSticks.Right.X < -0.5 || gamePadState.ThumbSticks.Right.Y > 0.5 || gamePadState.ThumbSticks.Right.Y < -0.5)
                    {
                        // Each turret whose FireShot reports ready fires, and its own countdown
                        // restarts at the ship's fire rate. Any shot marks the ship as firing,
                        // which slows shield recharge in UpdateShield.
                        foreach (Turret turret in m_Turrets)
                        {
                            if (turret.FireShot)
                            {
                                turret.TimeTillNextShot = m_fFireRate;
                                turret.FiringShot = true;
                                m_bIsFiring = true;
                            }
                        }

                        // Set firing direction.
                        m_vFiringDirection.X = gamePadState.ThumbSticks.Right.X;
                        m_vFiringDirection.Y = -1.0f * gamePadState.ThumbSticks.Right.Y;
                    }
                    PreviouslyPressedA = gamePadState.Buttons.A == ButtonState.Pressed;
                    PreviouslyPressedB = gamePadState.Buttons.B == ButtonState.Pressed;
                    PreviouslyPressedX = gamePadState.Buttons.X == ButtonState.Pressed;
                    PreviouslyPressedY = gamePadState.Buttons.Y == ButtonState.Pressed;
                }
            }
        }

        /// <summary>
        /// Updates the Joystick movement for the Tactical Triangle.
        /// </summary>
        /// <param name="gameTime">Gameplay time.</param>
        public void UpdateTacTriangleInput(GameTime gameTime)
        {
            // Reads the left stick for the full-size tactical triangle. It is called in place of
            // gameplay input while the triangle is open.
            GamePadState gamePadState = GamePad.GetState(Index);

            // Releasing Back closes the request. m_bBackButtonDownLastFrame is shared with
            // UpdateMiniTacTriangleInput, so both methods see the same edge.
            if (m_bBackButtonDownLastFrame && gamePadState.IsButtonUp(Buttons.Back))
            {
                m_bWantsToUseTacTriangle = false;
            }

            m_bBackButtonDownLastFrame = gamePadState.IsButtonDown(Buttons.Back);

            // Smooth out the input speed
            m_vTacMovement.X = gamePadState.ThumbSticks.Left.X;
            m_vTacMovement.Y = gamePadState.ThumbSticks.Left.Y;

            // A larger 0.5 dead zone than in gameplay; for example, 0.4 reads as 0.
            if (Math.Abs(m_vTacMovement.X) < 0.5f)
            {
                m_vTacMovement.X = 0;
            }

            if (Math.Abs(m_vTacMovement.Y) < 0.5f)
            {
                m_vTacMovement.Y = 0;
            }

            // Flips Y so up on the stick becomes negative, matching screen coordinates.
            m_vTacMovement.Y *= -1;
        }

        /// <summary>
        /// Updates the right-stick movement for the mini Tactical Triangle.
        /// </summary>
        /// <param name="gameTime">Gameplay time.</param>
        public void UpdateMiniTacTriangleInput(GameTime gameTime)
        {
            // Same Back-release handling as UpdateTacTriangleInput, but reads the right stick into
            // the mini triangle's input.
            GamePadState gamePadState = GamePad.GetState(Index);

            if (m_bBackButtonDownLastFrame && gamePadState.IsButtonUp(Buttons.Back))
            {
                m_bWantsToUseTacTriangle = false;
            }

            m_bBackButtonDownLastFrame = gamePadState.IsButtonDown(Buttons.Back);

            // Smooth out the input speed
            m_vMiniTacMovement.X = gamePadState.ThumbSticks.Right.X;
            m_vMiniTacMovement.Y = gamePadState.ThumbSticks.Right.Y;

            if (Math.Abs(m_vMiniTacMovement.X) < 0.5f)
            {
                m_vMiniTacMovement.X = 0;
            }

            if (Math.Abs(m_vMiniTacMovement.Y) < 0.5f)
            {
                m_vMiniTacMovement.Y = 0;
            }

            // Same Y flip to screen coordinates as the full-size triangle input.
            m_vMiniTacMovement.Y *= -1;
        }

        /// <summary>
        /// Moves the ship according to the thumbstick input and stops at screen borders.
        /// </summary>
        /// <param name="gameTime">Gameplay time.</param>
        public void ApplyPhysics(GameTime gameTime)
        {
            // Velocity is stick times impulse times elapsed, and position then moves by velocity
            // times elapsed, so displacement grows with the square of the frame time. For example,
            // full stick, an impulse of 16000 and 1/60 s give a velocity of about 267 and a step
            // of about 4.4 pixels.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Calculate last ship position for smoothing out last input.
            Vector2 previousPosition = Position;

            // Update Velocity from thumbstick input.
            velocity.X = m_hMovement * Impulse * elapsed;
            velocity.Y = m_fMovementY * Impulse * elapsed;

            // Move ship according to Velocity.
            Position += velocity * elapsed;

            // Round the position so it is a full pixel
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // Can't move horizontal on-screen.
            if (Position.X >= 0 && Position.X + player_idle.Height <= ScreenDimensions.BackBufferWidth)
            {
                // If the moved position is still inside the screen on this axis, velocity is
                // zeroed so the subtraction below keeps the move. If it left the screen, velocity
                // is kept so the subtraction reverts the move.
                velocity.X = 0;
            }
            // Can't move vertical on-screen.
            if (Position.Y >= 0 && Position.Y + player_idle.Height <= ScreenDimensions.BackBufferHeight)
            {
                velocity.Y = 0;
            }
            // Undo position update if player is off screen.
            Position -= (velocity * elapsed);

            // Round Position once again when we undo the incorrect movement
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // The primary circle follows the sprite centre. Secondary circles are updated only
            // when SecondaryCD is read.
            m_cPrimaryCD.Center = Position + m_Offset;

            // Clear up velocity if player isn't moving, so ship can stop if player is fighting or against screen corners.
            if (Position.X == previousPosition.X)
            {
                // Zeroes velocity on an axis where rounding or the border left the position
                // unchanged, so a blocked or idle ship reports no speed.
                velocity.X = 0;
            }
            if (Position.Y == previousPosition.Y)
            {
                velocity.Y = 0;
            }
        }

        /// <summary>
        /// For setting impulse of the ship
        /// </summary>
        /// <param name="value">Base impulse of the ship</param>
        public void SetImpulse(float value)
        {
            // Impulse is MovementSpeed plus one hundred per triangle impulse unit; for example, a
            // value of 5 adds 500.
            m_nImpulse = MovementSpeed + (value * 100);
        }

        /// <summary>
        /// Grows or shrinks the turret list to the requested count, then reassigns angles. It does
        /// nothing when the count already matches.
        /// </summary>
        public void SetTurrets(int numOfTurrets)
        {
            // Return if we don't need to do anything
            if (numOfTurrets == m_Turrets.Count)
            {
                return;
            }

            if(numOfTurrets < m_Turrets.Count)
            {
                for (int i = m_Turrets.Count; i > numOfTurrets; i--)
                {
                    // Shrinking always removes from the front; for example, going from 5 to 3
                    // removes the first turret twice.
                    m_Turrets.RemoveAt(0);
                }

                ConfigureTurrets();
            }
            else
            {
                int Count = m_Turrets.Count;

                for (int i = Count; i < numOfTurrets; i++)
                {
                    // New turrets are built from the current position only, without the ship's
                    // fire rate or config.
                    m_Turrets.Add(new Turret(position));
                }
                ConfigureTurrets();
            }
        }

        private void UpdateShield(GameTime gameTime)
        {
            // Work runs in this order: a hit restarts stabilisation, otherwise the stabilize timer
            // counts down to zero. Firing restarts the short recharge-penalty timer. Refill
            // happens only when stabilisation is zero.
            float dtime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // if player has been hit by any means, hurt spars
            if (m_bPlayerHit)
            {
                m_bPlayerHit = false;
                m_nStabilizeTimer = Player_Config.StabilizeTime; 
            }
            else
            {
                // tick down the timer for shield
                m_nStabilizeTimer -= dtime;
                if (m_nStabilizeTimer < 0)
                {
                    m_nStabilizeTimer = 0;
                }

            }

            // is player firing, so player is vulnerble
            if (m_bIsFiring)
            {
                // Keeps the slower firing recharge rate in effect for 0.15 seconds after the last
                // shot.
                m_nRechargeTimer = 0.15f;
            }
            else
            {
                m_nRechargeTimer -= dtime;
                if (m_nRechargeTimer < 0)
                {
                    m_nRechargeTimer = 0;
                }
            }

            // we are ready to recharge
            Recharging = false;
            if (m_nStabilizeTimer == 0)
            {
                if (m_fShield < m_iMaxShield)
                {
                    if (m_fShield == 0)
                    {
                        // Marks the frame that refill starts from an empty shield.
                        Recharging = true;
                    }
                    if (m_nRechargeTimer != 0)
                    {
                        // Rates are fractions of the maximum per second; for example, a max of
                        // 100, a rate of 0.2 and dt of 0.5 add 10. The result is clamped to the
                        // max and the percentage is recomputed.
                        m_fShield += m_iMaxShield * m_nRechargeSpeedFiring * dtime;
                    }
                    else
                    {
                        m_fShield += m_iMaxShield * m_nRechargeSpeedNormal * dtime;
                    }
                    if (m_fShield > m_iMaxShield)
                    {
                        m_fShield = m_iMaxShield;
                    }
                    m_nShieldPercentage = m_fShield / m_iMaxShield;
                }
            }
        }

        public void OnKilled(Enemy killedBy)
        {
            // Death costs PointsLostOnDeath from the mission score and counts toward the total
            // deaths. EndOfLevel then clears any active skills.
            isAlive = false;
            MissionScore -= Death_Config.PointsLostOnDeath;
            TotalDeaths++;
            EndOfLevel();
            m_bIsFiring = false;
        }

        public void SetInitialTacStats(TacTriangleAttributes initialValues)
        {
            // Current and destination are each set from their own Clone call rather than the
            // passed object, so the lerp in Update starts with them equal.
            m_TacAttributes = initialValues.Clone();
            m_DestinationTacAttributes = initialValues.Clone();
        }

        public void SetDestinationAttributes(TacTriangleAttributes attributes)
        {
            // Replaces the destination only when it differs, avoiding a new clone every frame when
            // the same attributes are passed in.
            if (!m_DestinationTacAttributes.Equals(attributes))
            {
                m_DestinationTacAttributes = attributes.Clone();
            }
        }

        // What do we save/use from the triangle for stats
        private void ApplyTacTriangleAttributes()
        {
            // Pushes the current triangle values into the live stats: impulse, shield cap with the
            // current shield clamped to it, fire rate, turret count, and missile capacity with
            // stock clamped to it.
            SetImpulse(m_TacAttributes.Impulse);
            m_iMaxShield = (int)(m_TacAttributes.ShieldMax);
            if (m_fShield > m_iMaxShield)
            {
                m_fShield = m_iMaxShield;
            }
            m_fFireRate = m_TacAttributes.RateOfFire;
            m_iNumberOfTurrets = m_TacAttributes.Turrets;
            m_iMaxMissiles = (int)(m_TacAttributes.MissileCapacity);
            // If we previously had more missiles than we should, set it to the max
            AvailableMissiles = (int)MathHelper.Min(AvailableMissiles, m_iMaxMissiles);

            // SetTurrets returns early when the count is unchanged, so the ConfigureTurrets call
            // after it still refreshes the angles in that case.
            SetTurrets(m_iNumberOfTurrets);
            ConfigureTurrets();
        }

        public void OnReachedExit()
        {
        }

        // Places the turrets in the proper position according to the specified config
        private void ConfigureTurrets()
        {
            // In the Default layout the first turret points straight ahead, even indices get
            // positive multiples of the angle and odd indices negative ones. With an angle of 10
            // and four turrets, the offsets are 0, -10, 20 and -30.
            int NumOfTurrets = m_Turrets.Count;
            for (int i = 0; i < NumOfTurrets; i++)
            {

                switch (m_turretConfig)
                {

                    case TurretConfig.Default:
                        if (NumOfTurrets == 1)
                        {
                            m_Turrets[i].OffSet = 0;
                        }
                        else
                        {
                            if (i == 0)
                            {
                                m_Turrets[i].OffSet = 0;
                            }
                            else
                            {
                                if (i % 2 == 0)
                                {
                                    m_Turrets[i].OffSet = i * Player_Config.AngleBetweenTurrets;
                                }
                                else
                                {
                                    m_Turrets[i].OffSet = (-1) * i * Player_Config.AngleBetweenTurrets;
                                }
                            }
                        }
                        break;

                    default:

                        break;
                }
            }
        }
        public void AddCargo(int Cargo)
        {
            // Adds cargo and caps the total at the cargo bay limit.
            this.m_nCargo += Cargo;
            if (m_nCargo > m_nCargoLimit)
            {
                m_nCargo = m_nCargoLimit;
            }
        }


        public void ReFuel()
        {
            // Fills the tank to the current fuel limit.
            m_nFuel = m_nFuelLimit;
        }

        public void UseFuel(float fuel)
        {
            m_nFuel -= fuel;
        }

        public void ResetStats()
        {
            // Adds this mission's shot counts to the career totals, then clears the per-mission
            // counters for the next mission.
            TotalShotsFired += ShotsFired;
            TotalShotsHit += ShotsHit;

            ShotsFired = 0;
            ShotsHit = 0;
            DamageTaken = 0;
            DamageDealt = 0;
            EnemiesKilled = 0;
            MissionScore = 0;
        }
    }
}
