/*
 * Holds static screen positions, per-megawatt rates and colors for a triangle display whose
 * corners are the impulse, shield and attack maximum positions. Some values are derived from those
 * corners by static initializers, and each coordinate array holds four positions for boxes and
 * labels.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace PaperCraft
{
    class Tac_Triangle_Config
    {
        #region Declarations
        /// <summary>
        /// Player name label for Tac Triangle.
        /// </summary>
        public const string GamerTagFont = "Fonts/StoreDetailHeader";

        /// <summary>
        /// Static initializers run in textual order, so these corners must stay above the fields
        /// derived from them. Otherwise those fields would be computed from zero vectors.
        /// </summary>
        public static Vector2 ImpulseMaxPosition = new Vector2(640, 81);
        public static Vector2 ShieldMaxPosition = new Vector2(377, 537);
        public static Vector2 AttackMaxPosition = new Vector2(903, 537);
        /// <summary>
        /// Y is half the corner height difference plus 100, not the midpoint: (537 - 81) / 2 + 100
        /// = 328. The shield-to-impulse distance below works out to sqrt(263² + 456²) ≈ 526.4.
        /// StartingTacCoordinate copies this Vector2 struct, so later changes here do not move it.
        /// </summary>
        public static Vector2 TacCenterPoint = new Vector2(ImpulseMaxPosition.X, ((ShieldMaxPosition.Y - ImpulseMaxPosition.Y) / 2) + 100);
        /// <summary>
        /// Distance between the shield max position and the impulse max position
        /// </summary>
        public static float TacMaxDistance = (ShieldMaxPosition - ImpulseMaxPosition).Length();
        /// <summary>
        /// The starting coordinate of the triangle, its center point
        /// </summary>
        public static Vector2 StartingTacCoordinate = TacCenterPoint;
        /// <summary>
        /// seconds until stats will apply after newly pointing or after previous stat change.
        /// </summary>
        public static float TacApplyStatsTime = 3f;
        /// <summary>
        /// TurretsPerMW is the only integer rate, so it cannot hold a fraction.
        /// </summary>
        public static float ImpulsePerMW = 0.50f;
        public static float MissilesPerMW = 0.02f;
        public static float ROFPerMW = 0.002f;
        public static float ShieldPerMW = 0.06f;
        public static int TurretsPerMW = 125;
        public static float ROFUpperBounds = 0.4f;
        public static float ROFLowerBounds = 0.1f;


        // measurements for boxes
        public static int BoxWidth = 118;
        public static int BoxHeight = 43;

        // color constants        
        public static readonly Color NoChangeStatColor = Color.Gray;
        /// <summary>
        /// These colors are readonly, while the other public static fields here can be reassigned
        /// at run time.
        /// </summary>
        public static readonly Color DecreasedStatColor = new Color(255, 0, 0); //redish
        public static readonly Color IncreasedStatColor = new Color(0, 255, 0); //greenish
        public static readonly Color MomentumStatColor = Color.Yellow;

        // Coordinates of the status boxes
        public static Vector2[] ReactorCoordinates = 
            {
            new Vector2( 465, 111 ),
            new Vector2( 814, 111 ),
            new Vector2( 181, 440 ),
            new Vector2( 1213, 440 )
            };
        /// <summary>
        /// The first two momentum boxes share the reactor rows, shifted 118 right, which equals
        /// BoxWidth. The last two sit 44 below the reactor boxes.
        /// </summary>
        public static Vector2[] MomentumCoordinates = 
            {
            new Vector2( 583, 111 ),
            new Vector2( 932, 111 ),
            new Vector2( 181, 484 ),
            new Vector2( 1213, 484 )
            };
        /// <summary>
        /// The first two total boxes sit 43 below, equal to BoxHeight, and 59 right of the reactor
        /// boxes, which is half of BoxWidth: 465 + 59 = 524.
        /// </summary>
        public static Vector2[] TotalMWCoordinates = 
            {
            new Vector2( 524, 154 ),
            new Vector2( 873, 154 ),
            new Vector2( 181, 527 ),
            new Vector2( 1213, 527 )
            };

        /// <summary>
        /// The first two entries of these four arrays stack in columns at y = 121, 165, 208 and
        /// 252. The last two lie in one row at y = 646.
        /// </summary>
        public static Vector2[] ROFCoordinates = 
            {
            new Vector2( 182, 121 ),
            new Vector2( 1213, 121 ),
            new Vector2( 212, 646 ),
            new Vector2( 829, 646 ),
            };

        public static Vector2[] MissilesCoordinates = 
            {
            new Vector2( 182, 165 ),
            new Vector2( 1213, 165),
            new Vector2( 328, 646 ),
            new Vector2( 945, 646)
            };

        public static Vector2[] ShieldHPCoordinates =
            {
            new Vector2( 182, 208 ),
            new Vector2( 1213, 209),
            new Vector2( 445, 646 ),
            new Vector2( 1062, 646)
            };

        public static Vector2[] SpeedCoordinates = 
            {
            new Vector2( 182, 252 ),
            new Vector2( 1213, 252),
            new Vector2( 562, 646 ),
            new Vector2( 1179, 646)
            };

        public static Vector2[] GamerTagCoordinates = 
            {
            new Vector2(  175, 42 ),
            new Vector2(  952, 40),
            new Vector2(  175, 384 ),
            new Vector2(  951, 389 )
            };

        #endregion

    }
}
