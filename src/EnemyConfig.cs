#region Using Statements
using System.Linq;
using Microsoft.Xna.Framework;
#endregion


namespace PaperCraft
{
    /// <summary>
    /// Enemy stats are read by name from this class, so each constant keeps its name even where the
    /// value matches another enemy.
    /// </summary>
    class Enemy_Bowler_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/EnemyShip2/EnemyShip2";

        // Total Health and Shield values
        public const int Health = 3;
        /// <summary>
        /// Shield is kept separate from Health, so one hit point of shield adds to the three of
        /// health here.
        /// </summary>
        public const int Shield = 1;

        // Points given to the player for destroying this enemy
        public const int PointValue = 52;

        // Spawn rates for Enemy depending on Boss level (Multiplied by 100)
        public static int[] SpawnPercentage1 =
        {
            25,       // 1-5
            33,           // 6-10
            40,           // 11-15
            45,           // 16-20

            50,       // 21-25
            50,
            60,             // 31-35
            60,             // 36-40

            70,       // 41-45
            80,             // 46-50
            90              // 51-55+
        };

        /// <summary>
        /// Each SpawnPercentage table has eleven entries, one per five-stage band, and the last
        /// entry covers every band from 51 upward.
        /// </summary>
        public static int[] SpawnPercentage2 =
        {
            05,       // 1-5
            15,           // 6-10
            20,           // 11-15
            25,           // 16-20

            30,       // 21-25
            30,
            40,             // 31-35
            40,             // 36-40

            50,       // 41-45
            50,             // 46-50
            80              // 51-55+
        };

        /// <summary>
        /// The values are percentages as whole numbers, so 25 means a 0.25 chance; they run from 1
        /// to 90 and never reach 100 in any table.
        /// </summary>
        public static int[] SpawnPercentage3 =
        {
            01,       // 1-5
            01,           // 6-10
            10,           // 11-15
            20,           // 16-20

            20,       // 21-25
            30,
            30,             // 31-35
            50,             // 36-40

            50,       // 41-45
            60,             // 46-50
            70              // 51-55+
        };

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.G / 255.0f;
        /// <summary>
        /// The smoke channels take DarkSlateGray's components in a swapped order (G, B, R), so this
        /// colour is a permutation of DarkSlateGray rather than the colour itself.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.B / 255.0f;
        /// <summary>
        /// Each channel is divided by 255 so it lands in the 0 to 1 range that a float colour
        /// expects.
        /// </summary>
        public static float bValue = Color.DarkSlateGray.R / 255.0f;

        // Fire Rates for all NPCs (almost seconds per shot)
        public const float FireRate = 2f;           // Bowler

        // The color of the bullet
        public const float rValueBullet = 157.0f / 255.0f;
        /// <summary>
        /// The bullet colour is the same 157, 75, 15 triple that the Hulk, Carrier, Battleship and
        /// SmallTurret use.
        /// </summary>
        public const float gValueBullet = 75.0f / 255.0f;
        public const float bValueBullet = 15.0f / 255.0f;

        // Number of turrets on the NPC (asteroids just use 1)
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 256f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
    }

    /// <summary>
    /// This config follows the same layout as Enemy_Bowler_Config and differs only in its values.
    /// </summary>
    class Enemy_Bowler2_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/EnemyShip5/EnemyShip5";

        // Total Health and Shield values
        public const int Health = 1;
        /// <summary>
        /// With one point each of health and shield, this enemy has two points to remove in all.
        /// </summary>
        public const int Shield = 1;

        // Points given to the player for destroying this enemy
        public const int PointValue = 47;

        // Spawn rates for Enemy depending on Boss level (Multiplied by 100)
        public static int[] SpawnPercentage1 =
        {
            25,       // 1-5
            25,           // 6-10
            35,           // 11-15
            45,           // 16-20

            50,       // 21-25
            50,
            60,             // 31-35
            60,             // 36-40

            70,       // 41-45
            80,             // 46-50
            90              // 51-55+
        };

        /// <summary>
        /// This table's sixth entry (21-25 band onward) repeats 30, so the 26-30 band keeps the
        /// same odds as 21-25.
        /// </summary>
        public static int[] SpawnPercentage2 =
        {
            05,       // 1-5
            10,           // 6-10
            15,           // 11-15
            20,           // 16-20

            30,       // 21-25
            30,
            40,             // 31-35
            40,             // 36-40

            50,       // 41-45
            50,             // 46-50
            80              // 51-55+
        };

        /// <summary>
        /// This table matches Enemy_Bowler_Config.SpawnPercentage3 value for value.
        /// </summary>
        public static int[] SpawnPercentage3 =
        {
            01,       // 1-5
            01,           // 6-10
            10,           // 11-15
            20,           // 16-20

            20,       // 21-25
            30,
            30,             // 31-35
            50,             // 36-40

            50,       // 41-45
            60,             // 46-50
            70              // 51-55+
        };

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.G / 255.0f;
        /// <summary>
        /// Here R and G are swapped relative to DarkSlateGray, while B keeps its place.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.R / 255.0f;
        public static float bValue = Color.DarkSlateGray.B / 255.0f;

        // Fire Rates for all NPCs (almost seconds per shot)
        public const float FireRate = 4f;           // Bowler

        // The color of the bullet
        public static float rValueBullet = Color.DarkSlateGray.G / 255.0f;
        /// <summary>
        /// The bullet uses the same swapped channels as the smoke, so bullet and smoke share one
        /// colour.
        /// </summary>
        public static float gValueBullet = Color.DarkSlateGray.R / 255.0f;
        public static float bValueBullet = Color.DarkSlateGray.B / 255.0f;

        // Number of turrets on the NPC (asteroids just use 1)
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 256f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
    }

    /// <summary>
    /// This config has no SpawnPercentage tables, unlike the Bowler classes.
    /// </summary>
    class Enemy_Vampire_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/Vampire/Vampire";

        // Total Health and Shield values
        public const int Health = 1;
        public const int Shield = 1;

        // Points given to the player for destroying this enemy
        public const int PointValue = 47;

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.G / 255.0f;
        /// <summary>
        /// The smoke channel order matches Enemy_Bowler2_Config.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.R / 255.0f;
        public static float bValue = Color.DarkSlateGray.B / 255.0f;

        // Fire Rates for all NPCs (almost seconds per shot)
        public const float FireRate = 4f;           // Bowler

        // The color of the bullet
        public static float rValueBullet = Color.DarkSlateGray.G / 255.0f;
        /// <summary>
        /// The bullet and smoke colours are the same here as well.
        /// </summary>
        public static float gValueBullet = Color.DarkSlateGray.R / 255.0f;
        public static float bValueBullet = Color.DarkSlateGray.B / 255.0f;

        // Number of turrets on the NPC (asteroids just use 1)
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 256f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;

        // The speed the enemy turns towards it's target
        public const float TurnSpeed = MathHelper.Pi;

        #region Cannons
        /// <summary>
        /// This is computed at compile time: 31 times 9 is 279, minus 1 gives 278.
        /// </summary>
        public const int CannonTextureWidth = (int)(31f * 9f - 1f);
        /// <summary>
        /// This value is the same CannonSpeed that Enemy_Battleship_Config uses.
        /// </summary>
        public const float CannonSpeed = 550;
        #endregion
    }

    /// <summary>
    /// All three ArcFliers tables are 0 for stages 1-15, so this enemy only starts spawning from
    /// stage 16.
    /// </summary>
    class Enemy_ArcFliers_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/EnemyShip4/EnemyShip4";

        // Total Health and Shield values
        public const int Health = 1;
        /// <summary>
        /// With one point each of health and shield, this enemy has two points to remove in all.
        /// </summary>
        public const int Shield = 1;

        // Points given to the player for destroying this enemy
        public const int PointValue = 82;

        // Spawn rates for Enemy depending on Boss level (Multiplied by 100)
        public static int[] SpawnPercentage1 =
        {
            00,       // 1-5
            00,           // 6-10
            00,           // 11-15
            25,           // 16-20

            30,       // 21-25
            35,
            45,             // 31-35
            50,             // 36-40

            50,       // 41-45
            60,             // 46-50
            60              // 51-55+
        };

        /// <summary>
        /// This table reads 05 in the 16-20 band, where SpawnPercentage1 reads 25.
        /// </summary>
        public static int[] SpawnPercentage2 =
        {
            00,       // 1-5
            00,           // 6-10
            00,           // 11-15
            05,           // 16-20

            10,       // 21-25
            15,
            20,             // 31-35
            30,             // 36-40

            30,       // 41-45
            40,             // 46-50
            40              // 51-55+
        };

        /// <summary>
        /// The smallest non-zero value here is 01, meaning a one percent chance.
        /// </summary>
        public static int[] SpawnPercentage3 =
        {
            00,       // 1-5
            00,           // 6-10
            00,           // 11-15
            01,           // 16-20

            01,       // 21-25
            10,
            20,             // 31-35
            20,             // 36-40

            30,       // 41-45
            30,             // 46-50
            50              // 51-55+
        };

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// These channels are in DarkSlateGray's own R, G, B order, without a swap.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.G / 255.0f;
        public static float bValue = Color.DarkSlateGray.B / 255.0f;

        // Fire Rates for all NPCs (almost seconds per shot)
        public const float FireRate = 4f;           // Bowler

        // The color of the bullet
        public static float rValueBullet = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// The bullet colour is unswapped DarkSlateGray, the same as this enemy's smoke.
        /// </summary>
        public static float gValueBullet = Color.DarkSlateGray.G / 255.0f;
        public static float bValueBullet = Color.DarkSlateGray.B / 255.0f;

        // Number of turrets on the NPC (asteroids just use 1)
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 256f;

        // The maximum movement speed of the enemy
        public const float MaxMovementSpeed = 160f;

        // The modifier used to turn the positional difference to the player into a 
        // forward velocity value, when the enemy is near the player.  When at stand-
        // off distance, the enemy can't match the player's maximum top speed, so it 
        // will move as fast as possible to catch up with the player.  When near the
        // player, however, the enemy will produce a velocity higher than its maximum
        // speed (this is because it will then be at or greater than stand-off distance
        // from the player, so it can use the same obstacle avoidance system for 
        // movement.
        public const float ConversionModifier = .003f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
    }

    /// <summary>
    /// Health 40 and Shield 15 make this far tougher than the one-point enemies.
    /// </summary>
    class Enemy_Hulk_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/EnemyShip3/Ship";

        // Total Health and Shield values
        public const int Health = 40;
        public const int Shield = 15;

        // Points given to the player for destroying this enemy
        public const int PointValue = 63;

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// All three channels use DarkSlateGray.R, so the smoke comes out as a grey of equal
        /// channels.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// Because every channel takes the same component, changing the source component changes
        /// the shade but keeps it grey.
        /// </summary>
        public static float bValue = Color.DarkSlateGray.R / 255.0f;

        // The color of the bullet
        public const float rValueBullet = 157.0f / 255.0f;
        /// <summary>
        /// The bullet colour is the shared 157, 75, 15 triple.
        /// </summary>
        public const float gValueBullet = 75.0f / 255.0f;
        public const float bValueBullet = 15.0f / 255.0f;

        // Fire Rates for all enemies (in shots per second)
        public const float FireRate = 1f;          // Hulk

        // Number of turrets on the enemy
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 200f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
    }

    /// <summary>
    /// Health is split into BaseHealth and BonusHealth rather than a single Health value.
    /// </summary>
    class Enemy_Carrier_Config
    {
        // Texture paths
        public const string Animation_Ship = "Sprites/Carrier";

        // Total Health and Shield values
        public const int BaseHealth = 100;
        /// <summary>
        /// This bonus is 200 on top of a base of 100, so the full amount is 300 if both are added.
        /// </summary>
        public const int BonusHealth = 200;
        /// <summary>
        /// The shield value is the same as the Hulk's.
        /// </summary>
        public const int Shield = 15;

        // Points given to the player for destroying this enemy
        public const int PointValue = 63;

        // The color of the smoke
        public static float rValue = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// R and G both come from DarkSlateGray.R, while B keeps its own component.
        /// </summary>
        public static float gValue = Color.DarkSlateGray.R / 255.0f;
        /// <summary>
        /// This blue channel is the only one not taken from the R component.
        /// </summary>
        public static float bValue = Color.DarkSlateGray.B / 255.0f;

        // The color of the bullet
        public const float rValueBullet = 157.0f / 255.0f;
        /// <summary>
        /// The bullet colour is the shared 157, 75, 15 triple.
        /// </summary>
        public const float gValueBullet = 75.0f / 255.0f;
        public const float bValueBullet = 15.0f / 255.0f;

        // Fire Rates for all enemies (in shots per second)
        public const float FireRate = 1f;          // Hulk

        // Number of turrets on the enemy
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 200f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
    }

    /// <summary>
    /// The boss has six turrets, with BeamDamage and behaviour timings kept alongside its bullet
    /// settings.
    /// </summary>
    class Enemy_Battleship_Config
    {
        #region Strings
        // Texture paths
        public const string Animation_Ship = "Sprites/Battleship";
        #endregion

        #region Health and Score Params
        // Total Health and Shield values
        public const int BaseHealth = 100;
        /// <summary>
        /// This bonus is 200 on top of a base of 100, matching Enemy_Carrier_Config.
        /// </summary>
        public const int BonusHealth = 200;
        /// <summary>
        /// The shield value is the same as the Carrier's.
        /// </summary>
        public const int Shield = 15;

        // Points given to the player for destroying this enemy
        public const int PointValue = 125;
        #endregion

        #region Graphics Params
        // The color of the smoke
        public static float rValue = 200.0f / 255.0f;
        /// <summary>
        /// The smoke is given as fixed RGB 200, 45, 22, scaled to the 0 to 1 range.
        /// </summary>
        public static float gValue = 45.0f / 255.0f;
        /// <summary>
        /// This blue channel is 22/255, roughly 0.086.
        /// </summary>
        public static float bValue = 22.0f / 255.0f;
        #endregion

        #region Bullet Params
        // The color of the bullet
        public const float rValueBullet = 157.0f / 255.0f;
        /// <summary>
        /// The bullet colour is the shared 157, 75, 15 triple.
        /// </summary>
        public const float gValueBullet = 75.0f / 255.0f;
        public const float bValueBullet = 15.0f / 255.0f;

        // Fire Rates for all enemies (in shots per second)
        public const float FireRate = 0.2f;          

        // Number of turrets on the enemy
        public const int NumberOfTurrets = 6;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 400f;

        // Damage for bullet and beam fired from Turret 
        public const int BulletDamage = 1;
        #endregion

        #region Beam Params
        // The damage the battleship deals whilst the player is hit by the beam
        public const int BeamDamage = 1;
        #endregion

        #region Cannon Params
        /// <summary>
        /// This is a fixed width, unlike Enemy_Vampire_Config, which computes its width.
        /// </summary>
        public const int CannonTextureWidth = 842;
        /// <summary>
        /// This value is the same CannonSpeed that Enemy_Vampire_Config uses.
        /// </summary>
        public const float CannonSpeed = 550;
        #endregion

        #region Behaviour Params
        // How long a turret will fire at its target before switching to another
        public const float switchTargets = 1f;

        // Number of seconds idle between bullet patterns
        public const float TimeBetweenAttacks = 0.3f;

        // Number of bullets per bullet pattern
        public const int ShotsPerAttack = 8;

        // The maximum movement speed of the boss
        public const float MaxMovementSpeed = 160f;

        #endregion
    }

    /// <summary>
    /// These texture paths match SmallBase and SmallCannon in RefineryBattle_Config, so renaming
    /// one requires changing both.
    /// </summary>
    class Enemy_SmallTurret_Config
    {
        #region Strings
        // Texture paths
        public const string Texture_SmallTurret = "RefineryBattle/TurretWithCannon";
        /// <summary>
        /// This is the same path as RefineryBattle_Config.SmallBase.
        /// </summary>
        public const string Texture_Base = "RefineryBattle/base1";
        #endregion

        #region Health and Score Params
        // Total Health and Shield values
        public const int Health = 40;
        /// <summary>
        /// Per the healthPlayerScale note, this value is scaled by the number of players, for
        /// example 1.8 × 4 = 7.2 with four players.
        /// </summary>
        public const int Shield = 20;

        // The shield becomes stronger based on how many players are battling the boss
        public const float healthPlayerScale = 1.8f;        // multiply by players total

        // Points given to the player for destroying this enemy
        public const int PointValue = 76;
        #endregion

        #region Graphics Params
        // The color of the smoke
        public const float rValue = 90.0f / 255.0f;
        /// <summary>
        /// Equal channels of 90/255, about 0.35, give a mid grey.
        /// </summary>
        public const float gValue = 90.0f / 255.0f;
        /// <summary>
        /// Keep all three channels equal to keep the smoke neutral grey.
        /// </summary>
        public const float bValue = 90.0f / 255.0f;
        #endregion

        #region Bullet Params
        // The color of the bullet
        public const float rValueBullet = 157.0f / 255.0f;
        /// <summary>
        /// The bullet colour is the shared 157, 75, 15 triple.
        /// </summary>
        public const float gValueBullet = 75.0f / 255.0f;
        public const float bValueBullet = 15.0f / 255.0f;

        // Fire Rates for all enemies (in shots per second)
        public const float FireRate = 0.2f;

        // Number of turrets on the enemy
        public const int NumberOfTurrets = 1;

        // Speed of bullet fired from Turret (pixels per second)
        public const float BulletSpeed = 256f;

        // Damage for bullet fired from Turret 
        public const int BulletDamage = 1;
        #endregion

        #region Behaviour Params
        // Number of seconds idle between bullet patterns
        public const float TimeBetweenAttacks = 1f;

        // Number of bullets per bullet pattern
        public const int ShotsPerAttack = 3;

        // How fast do the turrets rotate to face the target
        public const float TurnSpeed = MathHelper.PiOver2;        
        #endregion
    }
}
