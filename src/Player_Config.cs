namespace PaperCraft
{ 
/*------------------------------------------------------*/
/*-           PlayerClass.cs Config Properties          -*/
/*-  This config must be exact, or the player will lose -*/
/*-  functionality in battles and the base.             -*/
/*------------------------------------------------------*/
class Player_Config
{
    /// <summary>
    /// Likely seconds between shots: 0.15 gives about 6.7 shots per second per turret.
    /// </summary>
    public const float FireRate = 0.15f;
    public const int NumberOfTurrets = 1;
    public const float BulletSpeed = 1024f;
    public const int BulletDamage = 2;
    public const float VibrationOnHit = .2f;
    public const float VibrationOnDeath = .5f;
    /// <summary>
    /// Keep this nonzero if it is used as a divisor.
    /// </summary>
    public const float MomentumDivisor = 150f;
    /// <summary>
    /// Above 1, so it reads as a multiplier rather than a flat amount taken away.
    /// </summary>
    public const float MomentumDrain = 1.015f;
    public const float MissileRechargeRate = 10.0f;
    public const float MissileCheckRate = 0.1f;
    public const float MissileDelay = .3f;
    /// <summary>
    /// TacTriangleAttributes.GetImpulseMW divides by 1000, so 200 MW matches an Impulse of 200000.
    /// </summary>
    public const float StartingMegawatts = 200f;
    /// <summary>
    /// Turrets are presumably fanned out by this many degrees, so 3 turrets would span 16 degrees.
    /// </summary>
    public const int AngleBetweenTurrets = 8;
    // r,g,b values for bullet color
    public const float rValueBullet = 0.99f;
    public const float gValueBullet = 0.99f;
    public const float bValueBullet = 0.50f;
    //r,g,b for player color

    public const float rValuePlayer = 0.99f;
    public const float gValuePlayer = 0.99f;
    public const float bValuePlayer = 0.99f;
    public const int StartHealth = 10;
    public const int StartShield = 5;
    /// <summary>
    /// Static rather than const, so upgrades can raise it at runtime; it must stay at least
    /// StartShield.
    /// </summary>
    public static int MaxShield = 50;
    /// <summary>
    /// Lower than the normal rate, so shields come back more slowly while firing.
    /// </summary>
    public const float RechargeSpeedFiring = 0.05f;
    public const float RechargeSpeedNormal = 0.2f;
    //Amount of time it takes your shields to come back (in seconds)
    public const float StabilizeTime = 2.0f;

    public const float MovementSpeed = 10000;
    public const string Idle2D = "Sprites/Player/Idle";
}
}
